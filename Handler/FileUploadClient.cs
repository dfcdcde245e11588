/*
 * Uploads the file at disk path p, with query parameter "s", to each server in turn and returns
 * the response body of the first that answers 200 OK. TryUpload reports failures and exceptions as
 * false with a null result, so UploadToFirstServer returns null when every server fails or the
 * list is empty.
 */
using System;
using System.Collections.Generic;
using System.Net;
using RestSharp;

namespace Tool.Handler
{
	internal class FileUploadClient
	{
		internal List<string> Servers { get; set; }

		internal FileUploadClient(List<string> u)
		{
			this.Servers = u;
		}

		internal string UploadToFirstServer(string p, string s)
		{
			foreach (string u in this.Servers)
			{
				string result;
				if (FileUploadClient.TryUpload(u, p, s, out result))
				{
					return result;
				}
			}
			return null;
		}

		private static bool TryUpload(string u, string p, string s, out string resultStr)
		{
			try
			{
				IRestClient restClient = new RestClient(u);
				IRestRequest restRequest = new RestRequest(Method.POST);
				restRequest.AddQueryParameter("s", s);
				restRequest.AddFile("_", p, null);
				IRestResponse restResponse = restClient.Execute(restRequest);
				if (!restResponse.IsSuccessful || restResponse.StatusCode != HttpStatusCode.OK)
				{
					resultStr = null;
					return false;
				}
				resultStr = restResponse.Content;
				return true;
			}
			catch (Exception)
			{
				resultStr = null;
				return false;
			}
		}
	}
}
