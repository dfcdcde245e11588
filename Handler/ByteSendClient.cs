/*
 * Posts a byte payload as an octet-stream file part, with query parameter "s", to each server in
 * order until one accepts it. TrySend turns any exception or non-200 response into false, so the
 * caller simply moves on to the next server.
 */
using System;
using System.Collections.Generic;
using System.Net;
using RestSharp;
using Tool.Common;

namespace Tool.Handler
{
	internal class ByteSendClient
	{
		internal List<string> Servers { get; set; }

		internal ByteSendClient(List<string> u)
		{
			this.Servers = u;
		}

		internal bool SendBytesToFirstServer(byte[] bt, string s)
		{
			bool result = false;
			foreach (string u in this.Servers)
			{
				// result keeps only the latest attempt, so an empty Servers list yields false.
				result = ByteSendClient.TrySend(u, bt, s);
				if (result)
				{
					break;
				}
			}
			return result;
		}

		private static bool TrySend(string u, byte[] bt, string s)
		{
			try
			{
				IRestClient restClient = new RestClient(u);
				IRestRequest restRequest = new RestRequest(Method.POST);
				restRequest.AddQueryParameter("s", s);
				restRequest.AddFileBytes(FilePaths.Dei, bt, FilePaths.Dei, ExtensionTypes.OctetStream);
				IRestResponse restResponse = restClient.Execute(restRequest);
				return restResponse.IsSuccessful && restResponse.StatusCode == HttpStatusCode.OK;
			}
			catch (Exception)
			{
				return false;
			}
		}
	}
}
