using System;

namespace Tool.DataAccess
{
    /// <summary>
    /// One row PrsDa adds to a collection of its own file: a new Id and the text S.
    /// </summary>
    internal class Prs
    {
        public Guid Id { get; set; }

        public string S { get; set; }
    }
}
