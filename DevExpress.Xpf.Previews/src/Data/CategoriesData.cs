/*
 * Serves a fixed list of three categories with IDs 1 to 3 through one lazily built static
 * property, and defines the record type that list holds.
 */
using System.Collections.Generic;

namespace DevExpress.Xpf.Previews.Data
{
    public static class CategoriesData
    {
        static List<Categoty> dataSource;

        public static List<Categoty> DataSource
        {
            // Only the first read builds the list, because CreateDataSource also stores it in the
            // field; later reads return that same instance.
            get { return dataSource ?? CreateDataSource(); }
        }
        static List<Categoty> CreateDataSource()
        {
            dataSource = new List<Categoty>()
            {
                new Categoty() { CategoryID = 1, CategoryName = "Produce" },
                new Categoty() { CategoryID = 2, CategoryName = "Seafood"},
                new Categoty() { CategoryID = 3, CategoryName = "Dairy Products" }
            };
            return dataSource;
        }

    }
    public class Categoty
    {
        public int CategoryID { get; set; }
        public string CategoryName { get; set; }
        /// <summary>
        /// Description is left null for the built-in entries.
        /// </summary>
        public string Description { get; set; }
    }
}
