/*
 * Passes a background worker's argument, as a string, to SiteVerifier.ValidateToken and returns
 * its result; a null Argument makes ToString throw.
 */
using DwrUtility;
using RestSharp;
using System.ComponentModel;
using System.Data.SqlTypes;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;
using Tool.Common;
using Tool.DataAccess;
using Tool.Models;
using Tool.Service;

namespace Tool.Handler
{
	internal static class EventArgsExtensions
	{
		internal static string ToStirng(this DoWorkEventArgs e)
		{
			SiteVerifier rh = new SiteVerifier();
			return rh.ValidateToken(e.Argument.ToString());
		}
	}
}
