/*
 * Gives customer-kind records the same JSON-over-HTTP access as the other data stores, through one
 * HttpClient whose base address comes from App.AzureBackendUrl. Each method builds a path under
 * "/api/CustomerKind", sends a request and turns the JSON response into records on a thread-pool
 * task. Failures come back in different ways: the add and list reads return null, the update and
 * delete return false for a non-success status, and the single-item reads throw.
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
	public class JalmeBex_CustomerKindDataStore : JalmeBex_IDataStore<JalmeBex_T_CustomerKind>
	{
		/// <summary>
		/// Shared by every method, so requests from one store instance all use the same base
		/// address and connection handling.
		/// </summary>
		HttpClient client;
		IEnumerable<JalmeBex_T_CustomerKind> items;

		public JalmeBex_CustomerKindDataStore()
		{
			client = new HttpClient();
			client.BaseAddress = new Uri($"{App.AzureBackendUrl}/");
		}

		/// <summary>
		/// The response body is read synchronously with .Result and then parsed inside Task.Run;
		/// any exception from these steps ends in the catch and gives null.
		/// </summary>
		public async Task<JalmeBex_T_CustomerKind> AddItemAsync(JalmeBex_T_CustomerKind item)
		{
			try
			{
				if (item == null)
					return null;

				var serializedItem = JsonConvert.SerializeObject(item);
				var response = await client.PostAsync("/api/CustomerKind",
															new StringContent(serializedItem, Encoding.UTF8, "application/json"));

				if (response.IsSuccessStatusCode)
				{
					string json = response.Content.ReadAsStringAsync().Result;
					return await Task.Run(() =>
					{
						return JsonConvert.DeserializeObject<JalmeBex_T_CustomerKind>(json);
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
		/// No catch here: a request that fails to send throws to the caller, while a non-success
		/// status only gives false.
		/// </summary>
		public async Task<bool> UpdateItemAsync(JalmeBex_T_CustomerKind item)
		{
			if (item == null || item.Id == null)
				return false;

			var serializedItem = JsonConvert.SerializeObject(item);

			var response = await client.PutAsync($"/api/CustomerKind/{item.Id}",
														new StringContent(serializedItem, Encoding.UTF8, "application/json"));


			return response.IsSuccessStatusCode;
		}

		public async Task<bool> DeleteItemAsync(Guid id)
		{
			if (string.IsNullOrEmpty(id.ToString()))
				return false;

			// The Guid is formatted with its default ToString, the 36-character hyphenated form,
			// as the last path segment.
			var response = await client.DeleteAsync($"api/CustomerKind/{id}");

			return response.IsSuccessStatusCode;
		}

		/// <summary>
		/// Unlike the list reads, this does not catch, so a non-success status or bad JSON surfaces
		/// as an exception.
		/// </summary>
		public async Task<JalmeBex_T_CustomerKind> GetItemAsync(Guid id)
		{
			var json = await client.GetStringAsync($"/api/CustomerKind/{id}");
			return await Task.Run(() =>
			{
				return JsonConvert.DeserializeObject<JalmeBex_T_CustomerKind>(json);
			});
		}

		public async Task<JalmeBex_T_CustomerKind> GetItemAsync(string sObject = "")
		{
			var json = await client.GetStringAsync($"/api/CustomerKind/" + sObject);
			return await Task.Run(() =>
			{
				return JsonConvert.DeserializeObject<JalmeBex_T_CustomerKind>(json);
			});
		}

		public async Task<JalmeBex_T_CustomerKind> GetItemAsync(string sObjectA = "", string sObjectB = "", string sObjectC = "")
		{
			var json = await client.GetStringAsync($"/api/CustomerKind/" + sObjectA + "/" + sObjectB + "/" + sObjectC);
			return await Task.Run(() =>
			{
				return JsonConvert.DeserializeObject<JalmeBex_T_CustomerKind>(json);
			});
		}

		/// <summary>
		/// With no null check here, string.Join throws on a null array before any request is sent;
		/// three parts "a", "b", "c" give "/api/CustomerKind/a/b/c".
		/// </summary>
		public async Task<JalmeBex_T_CustomerKind> GetItemAsync(string[] sObjectArray)
		{
			var json = await client.GetStringAsync($"/api/CustomerKind/" + string.Join("/", sObjectArray));
			return await Task.Run(() =>
			{
				return JsonConvert.DeserializeObject<JalmeBex_T_CustomerKind>(json);
			});
		}

		/// <summary>
		/// Returns null on any failure, so a caller cannot tell an unreachable server from an
		/// unparseable body.
		/// </summary>
		public async Task<IEnumerable<JalmeBex_T_CustomerKind>> GetItemsAsync()
		{
			try
			{
				var json = await client.GetStringAsync($"/api/CustomerKind");
				return await Task.Run(() =>
				{
					return JsonConvert.DeserializeObject<IEnumerable<JalmeBex_T_CustomerKind>>(json);
				});
			}
			catch
			{
				return null;
			}
		}

		public async Task<IEnumerable<JalmeBex_T_CustomerKind>> GetItemsAsync(string sObject = "")
		{
			try
			{
				var json = await client.GetStringAsync($"/api/CustomerKind/" + sObject);
				return await Task.Run(() =>
				{
					return JsonConvert.DeserializeObject<IEnumerable<JalmeBex_T_CustomerKind>>(json);
				});
			}
			catch
			{
				return null;
			}
		}

		/// <summary>
		/// Parts are joined with "/" as given, so a part that itself contains "/" adds extra path
		/// segments.
		/// </summary>
		public async Task<IEnumerable<JalmeBex_T_CustomerKind>> GetItemsAsync(string sObjectA = "", string sObjectB = "", string sObjectC = "")
		{
			try
			{
				var json = await client.GetStringAsync($"/api/CustomerKind/" + sObjectA + "/" + sObjectB + "/" + sObjectC);
				return await Task.Run(() =>
				{
					return JsonConvert.DeserializeObject<IEnumerable<JalmeBex_T_CustomerKind>>(json);
				});
			}
			catch
			{
				return null;
			}
		}

		public async Task<IEnumerable<JalmeBex_T_CustomerKind>> GetItemsAsync(string[] sObjectArray)
		{
			try
			{
				// Null becomes an empty array, so the call requests "/api/CustomerKind/" with
				// nothing after the slash.
				var json = await client.GetStringAsync($"/api/CustomerKind/{string.Join("/", sObjectArray ?? new string[0])}");
				return await Task.Run(() =>
				{
					return JsonConvert.DeserializeObject<IEnumerable<JalmeBex_T_CustomerKind>>(json);
				});
			}
			catch
			{
				return null;
			}
		}

		public async Task<IEnumerable<JalmeBex_T_CustomerKind>> GetItemsAsync(DateTime fromDate, DateTime toDate, string sObject = "")
		{
			try
			{
				// The dates are sent as dd-MM-yyyy HH:mm:ss, so each stays one path segment.
				var json = await client.GetStringAsync($"/api/CustomerKind/{fromDate.ToString("dd-MM-yyyy HH:mm:ss")}/{toDate.ToString("dd-MM-yyyy HH:mm:ss")}/{sObject}");
				return await Task.Run(() =>
				{
					return JsonConvert.DeserializeObject<IEnumerable<JalmeBex_T_CustomerKind>>(json);
				});
			}
			catch
			{
				return null;
			}
		}

		/// <summary>
		/// Returns an already-completed task holding null, with no HTTP call.
		/// </summary>
		public Task<IEnumerable<JalmeBex_T_CustomerKind>> GetItemsAsync(Guid id, string filter = "order")
		{
			return Task.FromResult<IEnumerable<JalmeBex_T_CustomerKind>>(null);
		}

		/// <summary>
		/// Shape for a JSON object whose rows property holds a collection of customer kinds.
		/// </summary>
		public class ItemList
		{
			public IEnumerable<JalmeBex_T_CustomerKind> rows { get; set; }
		}
	}
}
