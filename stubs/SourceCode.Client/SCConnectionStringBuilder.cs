// Stand-in for the workflow server's hosting client library, which can't be had here.
namespace SourceCode.Hosting.Client.BaseAPI
{
    using System;
    using System.Data.Common;

    public class SCConnectionStringBuilder : DbConnectionStringBuilder
    {
        public string Host
        {
            get { return (string)this["Host"]; }
        }

        public int Port
        {
            get { return Convert.ToInt32(this["Port"]); }
        }
    }
}
