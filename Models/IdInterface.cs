/*
 * Two keying contracts: a settable Guid Id, or an int _id record key.
 */
using System;

namespace Tool.Models
{
    interface IIdentifiable
    {
        Guid Id { get; set; }
    }

    interface IRecord
    {
        int _id { get; set; }
    }
}
