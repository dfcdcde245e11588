/*
 * Serialises any model as a JSON body and POSTs it to each URL in turn, returning the body of the
 * first 200 OK response. Exceptions and non-success responses count as failures, so null means
 * every URL failed or the list was empty.
 */
using RestSharp;
using System;
using System.Collections.Generic;
using System.Net;

namespace Tool.Handler
{
	internal class Jar
	{
		internal List<string> Urls { get; set; }

		internal Jar(List<string> urls)
		{
			this.Urls = urls;
		}

		internal string PostToFirstServer<T>(T m)
		{
			foreach (string url in this.Urls)
			{
				string result;
				if (Jar.TryPost<T>(url, m, out result))
				{
					return result;
				}
			}
			return null;
		}

		private static bool TryPost<T>(string url, T m, out string resultStr)
		{
			try
			{
				IRestClient restClient = new RestClient(url);
				IRestRequest restRequest = new RestRequest(Method.POST);
				restRequest.AddJsonBody(m);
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
