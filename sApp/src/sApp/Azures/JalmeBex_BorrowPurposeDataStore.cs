/*
 * Sends create, read, update and delete requests for borrow-purpose records to the REST backend at
 * App.AzureBackendUrl, with each record sent and received as JSON through Newtonsoft.Json. One
 * HttpClient, made in the constructor, carries every request. Reads build the URL path from the
 * ids, strings or dates they are given, then deserialize the response on a thread-pool task. The
 * add and the list reads turn any exception into null, while single-item reads, update and delete
 * let exceptions reach the caller.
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
	public class JalmeBex_BorrowPurposeDataStore : JalmeBex_IDataStore<JalmeBex_T_BorrowPurpose>
	{
		/// <summary>
		/// Set up once in the constructor, with a base address that every call's relative path is
		/// resolved against.
		/// </summary>
		HttpClient client;
		IEnumerable<JalmeBex_T_BorrowPurpose> items;

		public JalmeBex_BorrowPurposeDataStore()
		{
			client = new HttpClient();
			client.BaseAddress = new Uri($"{App.AzureBackendUrl}/");
		}

		/// <summary>
		/// Returns null for a null item, a non-success status or any exception; on success it
		/// returns the record parsed from the server's response body.
		/// </summary>
		public async Task<JalmeBex_T_BorrowPurpose> AddItemAsync(JalmeBex_T_BorrowPurpose item)
		{
			try
			{
				if (item == null)
					return null;

				var serializedItem = JsonConvert.SerializeObject(item);
				var response = await client.PostAsync("/api/BorrowPurpose",
															new StringContent(serializedItem, Encoding.UTF8, "application/json"));

				if (response.IsSuccessStatusCode)
				{
					string json = response.Content.ReadAsStringAsync().Result;
					return await Task.Run(() =>
					{
						return JsonConvert.DeserializeObject<JalmeBex_T_BorrowPurpose>(json);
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
		/// Returns false without sending when the item or its Id is null; otherwise the result is
		/// only whether the PUT got a success status.
		/// </summary>
		public async Task<bool> UpdateItemAsync(JalmeBex_T_BorrowPurpose item)
		{
			if (item == null || item.Id == null)
				return false;

			var serializedItem = JsonConvert.SerializeObject(item);

			var response = await client.PutAsync($"/api/BorrowPurpose/{item.Id}",
														new StringContent(serializedItem, Encoding.UTF8, "application/json"));


			return response.IsSuccessStatusCode;
		}

		public async Task<bool> DeleteItemAsync(Guid id)
		{
			if (string.IsNullOrEmpty(id.ToString()))
				return false;

			// A path without a leading slash is resolved under any path part of the base address,
			// while the other paths start with "/" and resolve from the host root.
			var response = await client.DeleteAsync($"api/BorrowPurpose/{id}");

			return response.IsSuccessStatusCode;
		}

		/// <summary>
		/// There is no catch here, and GetStringAsync throws on a non-success status, so a missing
		/// record reaches the caller as an exception.
		/// </summary>
		public async Task<JalmeBex_T_BorrowPurpose> GetItemAsync(Guid id)
		{
			var json = await client.GetStringAsync($"/api/BorrowPurpose/{id}");
			return await Task.Run(() =>
			{
				return JsonConvert.DeserializeObject<JalmeBex_T_BorrowPurpose>(json);
			});
		}

		/// <summary>
		/// A call with one string binds here rather than to the three-string overload, because C#
		/// prefers the candidate that needs no default arguments.
		/// </summary>
		public async Task<JalmeBex_T_BorrowPurpose> GetItemAsync(string sObject = "")
		{
			var json = await client.GetStringAsync($"/api/BorrowPurpose/" + sObject);
			return await Task.Run(() =>
			{
				return JsonConvert.DeserializeObject<JalmeBex_T_BorrowPurpose>(json);
			});
		}

		/// <summary>
		/// Empty parts still add their slashes: passing only sObjectA = "7" requests
		/// "/api/BorrowPurpose/7//".
		/// </summary>
		public async Task<JalmeBex_T_BorrowPurpose> GetItemAsync(string sObjectA = "", string sObjectB = "", string sObjectC = "")
		{
			var json = await client.GetStringAsync($"/api/BorrowPurpose/" + sObjectA + "/" + sObjectB + "/" + sObjectC);
			return await Task.Run(() =>
			{
				return JsonConvert.DeserializeObject<JalmeBex_T_BorrowPurpose>(json);
			});
		}

		public async Task<JalmeBex_T_BorrowPurpose> GetItemAsync(string[] sObjectArray)
		{
			var json = await client.GetStringAsync($"/api/BorrowPurpose/" + string.Join("/", sObjectArray));
			return await Task.Run(() =>
			{
				return JsonConvert.DeserializeObject<JalmeBex_T_BorrowPurpose>(json);
			});
		}

		public async Task<IEnumerable<JalmeBex_T_BorrowPurpose>> GetItemsAsync()
		{
			try
			{
				var json = await client.GetStringAsync($"/api/BorrowPurpose");
				return await Task.Run(() =>
				{
					return JsonConvert.DeserializeObject<IEnumerable<JalmeBex_T_BorrowPurpose>>(json);
				});
			}
			catch
			{
				return null;
			}
		}

		public async Task<IEnumerable<JalmeBex_T_BorrowPurpose>> GetItemsAsync(string sObject = "")
		{
			try
			{
				var json = await client.GetStringAsync($"/api/BorrowPurpose/" + sObject);
				return await Task.Run(() =>
				{
					return JsonConvert.DeserializeObject<IEnumerable<JalmeBex_T_BorrowPurpose>>(json);
				});
			}
			catch
			{
				return null;
			}
		}

		public async Task<IEnumerable<JalmeBex_T_BorrowPurpose>> GetItemsAsync(string sObjectA = "", string sObjectB = "", string sObjectC = "")
		{
			try
			{
				var json = await client.GetStringAsync($"/api/BorrowPurpose/" + sObjectA + "/" + sObjectB + "/" + sObjectC);
				return await Task.Run(() =>
				{
					return JsonConvert.DeserializeObject<IEnumerable<JalmeBex_T_BorrowPurpose>>(json);
				});
			}
			catch
			{
				return null;
			}
		}

		public async Task<IEnumerable<JalmeBex_T_BorrowPurpose>> GetItemsAsync(string[] sObjectArray)
		{
			try
			{
				// A null array is replaced by an empty one, so the request goes to
				// "/api/BorrowPurpose/" and string.Join does not throw.
				var json = await client.GetStringAsync($"/api/BorrowPurpose/{string.Join("/", sObjectArray ?? new string[0])}");
				return await Task.Run(() =>
				{
					return JsonConvert.DeserializeObject<IEnumerable<JalmeBex_T_BorrowPurpose>>(json);
				});
			}
			catch
			{
				return null;
			}
		}

		/// <summary>
		/// The dates are sent as dd-MM-yyyy HH:mm:ss, so each stays one path segment.
		/// </summary>
		public async Task<IEnumerable<JalmeBex_T_BorrowPurpose>> GetItemsAsync(DateTime fromDate, DateTime toDate, string sObject = "")
		{
			try
			{
				// In a custom format ":" is the current culture's time separator, so the culture
				// decides that character in the path.
				var json = await client.GetStringAsync($"/api/BorrowPurpose/{fromDate.ToString("dd-MM-yyyy HH:mm:ss")}/{toDate.ToString("dd-MM-yyyy HH:mm:ss")}/{sObject}");
				return await Task.Run(() =>
				{
					return JsonConvert.DeserializeObject<IEnumerable<JalmeBex_T_BorrowPurpose>>(json);
				});
			}
			catch
			{
				return null;
			}
		}

		/// <summary>
		/// Completes at once with null and sends no request; id and filter are not read.
		/// </summary>
		public Task<IEnumerable<JalmeBex_T_BorrowPurpose>> GetItemsAsync(Guid id, string filter = "order")
		{
			return Task.FromResult<IEnumerable<JalmeBex_T_BorrowPurpose>>(null);
		}

		public class ItemList
		{
			public IEnumerable<JalmeBex_T_BorrowPurpose> rows { get; set; }
		}
	}
}
