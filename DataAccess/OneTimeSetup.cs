/*
 * Prepares the process-wide LiteDB mapping once. Run calls KeyGenerator.All, then tells
 * BsonMapper.Global to skip the listed properties of PageLink, D8, D10, D14 and D16, so those
 * values are neither stored nor read back. A LiteDatabase built without its own mapper uses
 * BsonMapper.Global, so Run must happen before stores touch these types. No exception escapes Run,
 * and a failing Ignore method does not stop the ones after it.
 */
using System;
using LiteDB;
using Tool.Common;
using Tool.Models;

namespace Tool.DataAccess
{
    internal class OneTimeSetup
    {
        private static bool HasRun { get; set; }

        internal static void Run()
        {
            // HasRun is set before any work, so a later call returns at once even if this run
            // threw partway.
            if (HasRun) return;
            HasRun = true;
            try
            {
                // An exception here skips every Ignore registration below, since they share the
                // outer try.
                KeyGenerator.All();
                IgnoreD7();
                IgnoreD8();
                IgnoreD10();
                IgnoreD14();
                IgnoreD16();
            }
            catch (Exception )
            {
            }
        }
        private static void IgnoreD7()
        {
            try
            {
                // The Ignore calls are chained, so if the first registration throws, the second on
                // the same type is not made.
                BsonMapper.Global
                    .Entity<PageLink>()
                    .Ignore(m => m.HtmlAttribute)
                    .Ignore(p => p.PageHyperLink);
            }
            catch (Exception )
            {
            }
        }

        private static void IgnoreD8()
        {
            try
            {
                BsonMapper.Global
                    .Entity<D8>()
                    .Ignore(m => m.HtmlAttribute)
                    .Ignore(p => p.HtmlNode);
            }
            catch (Exception )
            {
            }
        }

        private static void IgnoreD10()
        {
            try
            {
                BsonMapper.Global
                    .Entity<D10>()
                    .Ignore(m => m.HtmlAttribute)
                    .Ignore(p => p.HtmlNode);
            }
            catch (Exception )
            {
            }
        }

        private static void IgnoreD14()
        {
            try
            {
                BsonMapper.Global
                    .Entity<D14>()
                    .Ignore(m => m.HtmlAttribute);
            }
            catch ( Exception )
            {
            }
        }

        private static void IgnoreD16()
        {
            try
            {
                BsonMapper.Global
                    .Entity<D16>()
                    .Ignore(m => m.HtmlAttribute);
            }
            catch ( Exception )
            {
            }
        }
    }
}
