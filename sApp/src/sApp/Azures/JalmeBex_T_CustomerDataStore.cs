/*
 * Reads and writes customer records against the backend at App.AzureBackendUrl as JSON over HTTP,
 * serving both data-store interfaces the class declares with one set of methods. One HttpClient
 * made in the constructor sends every request. Reads add ids, strings or date ranges to
 * "/api/Customer" as path segments and parse the returned JSON on a thread-pool task. The add and
 * list reads return null on any failure; the update and delete report success as a bool, and the
 * single-item reads throw.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using sApp.Models;
using Newtonsoft.Json;

namespace sApp.Azures
{
	public class JalmeBex_T_CustomerDataStore : JalmeBex_IDataStore<JalmeBex_T_Customer>, JalmeBex_Client_IDataStore<JalmeBex_T_Customer>
	{
		HttpClient client;
		IEnumerable<JalmeBex_T_Customer> items;

		public JalmeBex_T_CustomerDataStore()
		{
			client = new HttpClient();
			client.BaseAddress = new Uri($"{App.AzureBackendUrl}/");
		}

		public async Task<JalmeBex_T_Customer> AddItemAsync(JalmeBex_T_Customer item)
		{
			try
			{
				if (item == null)
					return null;

				var serializedItem = JsonConvert.SerializeObject(item);
				// The body is the whole item serialized as JSON, sent with a UTF-8
				// "application/json" content type.
				var response = await client.PostAsync("/api/Customer",
															new StringContent(serializedItem, Encoding.UTF8, "application/json"));

				if (response.IsSuccessStatusCode)
				{
					string json = response.Content.ReadAsStringAsync().Result;
					return await Task.Run(() =>
					{
						return JsonConvert.DeserializeObject<JalmeBex_T_Customer>(json);
					});
				}
				return null;
			}
			catch (Exception ex)
			{
				return null;
			}
		}

		/// <summary>
		/// The Id goes into the URL and the full item into the body; a null item or null Id returns
		/// false with nothing sent.
		/// </summary>
		public async Task<bool> UpdateItemAsync(JalmeBex_T_Customer item)
		{
			if (item == null || item.Id == null)
				return false;

			var serializedItem = JsonConvert.SerializeObject(item);

			var response = await client.PutAsync($"/api/Customer/{item.Id}",
														new StringContent(serializedItem, Encoding.UTF8, "application/json"));


			return response.IsSuccessStatusCode;
		}

		public async Task<bool> DeleteItemAsync(Guid id)
		{
			if (string.IsNullOrEmpty(id.ToString()))
				return false;

			// Has no catch, so a request that cannot be sent throws; a status outside the success
			// range returns false.
			var response = await client.DeleteAsync($"api/Customer/{id}");

			return response.IsSuccessStatusCode;
		}

		/// <summary>
		/// GetStringAsync throws for a non-success status, which this method lets through to the
		/// caller.
		/// </summary>
		public async Task<JalmeBex_T_Customer> GetItemAsync(Guid id)
		{
			var json = await client.GetStringAsync($"/api/Customer/{id}");
			return await Task.Run(() =>
			{
				return JsonConvert.DeserializeObject<JalmeBex_T_Customer>(json);
			});
		}

		public async Task<JalmeBex_T_Customer> GetItemAsync(string sObject = "")
		{
			var json = await client.GetStringAsync($"/api/Customer/" + sObject);
			return await Task.Run(() =>
			{
				return JsonConvert.DeserializeObject<JalmeBex_T_Customer>(json);
			});
		}

		/// <summary>
		/// Each part is concatenated as given: "x", "", "" gives "/api/Customer/x//".
		/// </summary>
		public async Task<JalmeBex_T_Customer> GetItemAsync(string sObjectA = "", string sObjectB = "", string sObjectC = "")
		{
			var json = await client.GetStringAsync($"/api/Customer/" + sObjectA + "/" + sObjectB + "/" + sObjectC);
			return await Task.Run(() =>
			{
				return JsonConvert.DeserializeObject<JalmeBex_T_Customer>(json);
			});
		}

		/// <summary>
		/// A null array makes string.Join throw here, and nothing catches it.
		/// </summary>
		public async Task<JalmeBex_T_Customer> GetItemAsync(string[] sObjectArray)
		{
			var json = await client.GetStringAsync($"/api/Customer/" + string.Join("/", sObjectArray));
			return await Task.Run(() =>
			{
				return JsonConvert.DeserializeObject<JalmeBex_T_Customer>(json);
			});
		}

		public async Task<IEnumerable<JalmeBex_T_Customer>> GetItemsAsync()
		{
			try
			{
				var json = await client.GetStringAsync($"/api/Customer");
				return await Task.Run(() =>
				{
					return JsonConvert.DeserializeObject<IEnumerable<JalmeBex_T_Customer>>(json);
				});
			}
			catch
			{
				return null;
			}
		}

		/// <summary>
		/// Called with no argument, GetItemsAsync binds to the parameterless overload above, so
		/// this one runs only with an explicit string.
		/// </summary>
		public async Task<IEnumerable<JalmeBex_T_Customer>> GetItemsAsync(string sObject = "")
		{
			try
			{
				var json = await client.GetStringAsync($"/api/Customer/"+sObject);
				return await Task.Run(() =>
				{
					return JsonConvert.DeserializeObject<IEnumerable<JalmeBex_T_Customer>>(json);
				});
			}
			catch
			{
				return null;
			}
		}

		public async Task<IEnumerable<JalmeBex_T_Customer>> GetItemsAsync(string sObjectA = "", string sObjectB = "", string sObjectC = "")
		{
			try
			{
				var json = await client.GetStringAsync($"/api/Customer/" + sObjectA + "/" + sObjectB + "/" + sObjectC);
				return await Task.Run(() =>
				{
					return JsonConvert.DeserializeObject<IEnumerable<JalmeBex_T_Customer>>(json);
				});
			}
			catch
			{
				return null;
			}
		}

		public async Task<IEnumerable<JalmeBex_T_Customer>> GetItemsAsync(string[] sObjectArray)
		{
			try
			{
				// Here a null array makes string.Join throw inside the try, so the catch returns
				// null and no request is sent.
				var json = await client.GetStringAsync($"/api/Customer/" + string.Join("/", sObjectArray));
				return await Task.Run(() =>
				{
					return JsonConvert.DeserializeObject<IEnumerable<JalmeBex_T_Customer>>(json);
				});
			}
			catch
			{
				return null;
			}
		}

		public async Task<IEnumerable<JalmeBex_T_Customer>> GetItemsAsync(DateTime fromDate, DateTime toDate, string sObject = "")
		{
			try
			{
				// Dates are sent as dd-MM-yyyy HH:mm:ss, so each stays one path segment.
				var json = await client.GetStringAsync($"/api/Customer/{fromDate.ToString("dd-MM-yyyy HH:mm:ss")}/{toDate.ToString("dd-MM-yyyy HH:mm:ss")}/{sObject}");
				return await Task.Run(() =>
				{
					return JsonConvert.DeserializeObject<IEnumerable<JalmeBex_T_Customer>>(json);
				});
			}
			catch
			{
				return null;
			}
		}

		/// <summary>
		/// Returns null without a request, whatever id and filter are.
		/// </summary>
		public Task<IEnumerable<JalmeBex_T_Customer>> GetItemsAsync(Guid id, string filter = "order")
		{
			return Task.FromResult<IEnumerable<JalmeBex_T_Customer>>(null);
		}

		/// <summary>
		/// Shape for a JSON object with a rows property holding customer records.
		/// </summary>
		public class ItemList
		{
			public IEnumerable<JalmeBex_T_Customer> rows { get; set; }
		}
	}
}
