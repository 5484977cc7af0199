/*
 * LINQ to SQL context over the Login and Record tables, connecting through whatever provider the
 * ShopConnectionString entry names.
 */
using System.Configuration;
using System.Data.Common;
using System.Data.Linq;
using System.Data.Linq.Mapping;

namespace MvcApplication1.Models
{
    public class LoginDataContext : DataContext
    {
        static readonly ConnectionStringSettings settings = ConfigurationManager.ConnectionStrings["ShopConnectionString"];

        public LoginDataContext()
            : base(DbProviderFactories.GetFactory(settings.ProviderName).CreateConnection(), new AttributeMappingSource())
        {
            // The factory's connection arrives without a connection string, so it is set here; a
            // missing ShopConnectionString entry leaves settings null and fails before this.
            Connection.ConnectionString = settings.ConnectionString;
        }

        public Table<Login> Logins
        {
            get
            {
                return GetTable<Login>();
            }
        }

        public Table<Record> Records
        {
            get
            {
                return GetTable<Record>();
            }
        }
    }
}
