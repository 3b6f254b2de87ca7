/*
 * Reads and writes rows of the Product table through one static OleDb connection and one static
 * command, both opened by the static constructor from the "connstr" connection string. Each data
 * method locks the connection object, rewrites the shared command's text and positional
 * parameters, executes it, and turns rows into ProductModel objects with getObj. Single-row
 * lookups return a new ProductModel when nothing matches. The list methods either size their array
 * from a count query or fill a fixed-size array. Products can be selected or deleted by class,
 * optionally including the class's direct children in the ProductClass table. Update and Add
 * refuse to write when another product in the same class already has the file name, and Add reads
 * back the generated ID.
 */
using System;
using System.Data.OleDb;

namespace Lorvanex.Objects
{
    /// <summary>
    /// To Access Product's data from the database
    /// </summary>
    public class Product
    {
        /// <summary>
        /// The one connection for all calls. Its object also serves as the lock that keeps callers
        /// from using cmd at the same time.
        /// </summary>
        private static OleDbConnection db;
        /// <summary>
        /// A single command shared by every method. Each call overwrites CommandText and
        /// Parameters, so use of it must stay inside lock (db).
        /// </summary>
        private static OleDbCommand cmd;

        /// <summary>
        /// Runs once, before the class is first used. It needs a "connstr" entry among the
        /// configured connection strings. Without that entry the connection is never opened, cmd
        /// stays null, and the first query throws a NullReferenceException. An Open failure reaches
        /// callers as a TypeInitializationException.
        /// </summary>
        static Product()
        {
            if (db == null)
            {
                db = new OleDbConnection();
                if (System.Configuration.ConfigurationManager.ConnectionStrings["connstr"] != null)
                {
                    string connstr = System.Configuration.ConfigurationManager.ConnectionStrings["connstr"].ConnectionString;
                    db.ConnectionString = connstr;
                    db.Open();
                    cmd = db.CreateCommand();
                }
            }
            else
            {
                if (db.State == System.Data.ConnectionState.Broken || db.State == System.Data.ConnectionState.Closed)
                {
                    db.Open();
                }
            }
        }

        /// <summary>
        /// Closes and disposes the static connection and command that the whole class shares, not
        /// anything specific to the collected instance.
        /// </summary>
        ~Product()
        {
            if (db.State == System.Data.ConnectionState.Open)
            {
                db.Close();
                cmd.Dispose();
            }
            db.Dispose();
        }

        /// <summary>
        /// Copies the reader's current row into a new ProductModel by column name. ClassID, Date,
        /// ID and Price go through Convert, so a NULL in any of them throws. NULL text columns
        /// become "" through DBNull.ToString. The caller must have called Read and still owns
        /// closing the reader.
        /// </summary>
        static ProductModel getObj(System.Data.IDataReader dbobj)
        {
            ProductModel obj = new ProductModel();
            obj.ClassID = Convert.ToInt32(dbobj["Product_ClassID"]);
            obj.Description = dbobj["Product_Description"].ToString();
            obj.Name = dbobj["Product_Name"].ToString();
            obj.Date = Convert.ToDateTime(dbobj["Product_Date"]);
            obj.Detail = dbobj["Product_Detail"].ToString();
            obj.Keywords = dbobj["Product_Keywords"].ToString();
            obj.ID = Convert.ToInt32(dbobj["Product_ID"]);
            obj.FileName = dbobj["Product_FileName"].ToString();
            obj.LinkTitle = dbobj["Product_LinkTitle"].ToString();
            obj.Number = dbobj["Product_Number"].ToString();
            obj.PicSrc = dbobj["Product_PicSrc"].ToString();
            obj.PicThumb = dbobj["Product_PicThumb"].ToString();
            obj.Price = Convert.ToDouble(dbobj["Product_Price"]);
            obj.Properties = dbobj["Product_Properties"].ToString();
            dbobj = null;
            return obj;
        }

        /// <summary>
        /// To Get String of One Column in Database
        /// </summary>
        public static string GetColumnValue(int productid, string column)
        {
            lock (db) {
            string result;
            string columnname;
            // Matches the short name case-insensitively to one of the fixed Product columns. Any
            // other name falls back to Product_Name, so the caller's text never reaches the SQL.
            switch (column.ToLower())
            {
                case "id":
                    columnname = "Product_ID";
                    break;
                case "classid":
                    columnname = "Product_ClassID";
                    break;
                case "date":
                    columnname = "Product_Date";
                    break;
                case "filename":
                    columnname = "Product_FileName";
                    break;
                case "keywords":
                    columnname = "Product_Keywords";
                    break;
                case "description":
                    columnname = "Product_Description";
                    break;
                case "detail":
                    columnname = "Product_Detail";
                    break;
                case "linktitle":
                    columnname = "Product_LinkTitle";
                    break;
                case "price":
                    columnname = "Product_Price";
                    break;
                case "number":
                    columnname = "Product_Number";
                    break;
                case "picthumb":
                    columnname = "Product_PicThumb";
                    break;
                case "picsrc":
                    columnname = "Product_PicSrc";
                    break;
                case "properties":
                    columnname = "Product_Properties";
                    break;
                default:
                    columnname = "Product_Name";
                    break;
            }
            cmd.CommandText = "Select " + columnname + " From [Product] where Product_ID = " + productid;
            // ExecuteScalar gives null when no row has this ID, which yields "NotFound". A NULL
            // column gives DBNull, whose ToString is "". Price and Date come back as text in the
            // current culture's format.
            object value = cmd.ExecuteScalar();
            if (value != null)
            {
                result = value.ToString();
            }
            else
            {
                result = "NotFound";
            }
            return result;
            }
        }
        /// <summary>
        /// Select a record from database
        /// </summary>
        /// <param name="productid">Model ID</param>
        /// <returns>Model</returns>
        public static ProductModel SelectSingle(int productid)
        {
            lock (db) {
            cmd.CommandText = "Select Top 1 * From [Product] where Product_ID = " + productid.ToString();
            System.Data.IDataReader dbobj = cmd.ExecuteReader(System.Data.CommandBehavior.SingleRow);
            ProductModel result;
            // Read runs first, and then productid > 0 rejects zero and negative IDs. For example,
            // SelectSingle(-1) returns a new ProductModel with its "NotFound" defaults even if
            // such a row existed.
            if (dbobj.Read() && productid > 0)
            {
                result = getObj(dbobj);
            }
            else
            {
                result = new ProductModel();
            }
            dbobj.Close();
            dbobj.Dispose();
            return result;
            }
        }

        /// <summary>
        /// Select a record from database
        /// </summary>
        /// <param name="productname">Product Name</param>
        /// <returns>Model</returns>
        public static ProductModel SelectSingle(string productname)
        {
            lock (db) {
            // LCase in SQL plus ToLower here make the name match ignore case. The ? placeholder is
            // bound by position, not by the "@name" label.
            cmd.CommandText = "Select Top 1 * From [Product] where LCase(Product_Name) = ?";
            // Cleared first because the shared cmd may still hold parameters from an earlier call.
            cmd.Parameters.Clear();
            cmd.Parameters.AddWithValue("@name", productname.ToLower());
            System.Data.IDataReader dbobj = cmd.ExecuteReader(System.Data.CommandBehavior.SingleRow);
            ProductModel result;
            if (dbobj.Read())
            {
                result = getObj(dbobj);
            }
            else
            {
                result = new ProductModel();
            }
            dbobj.Close();
            dbobj.Dispose();
            cmd.Parameters.Clear();
            return result;
            }
        }

        /// <summary>
        /// Select a single product by product file name and product class pathname.
        /// </summary>
        /// <param name="productfilename">Product file name.</param>
        /// <param name="productclasspathname">Product class pathname.</param>
        /// <returns>Product Model.</returns>
        public static ProductModel SelectSingle(string productfilename, string productclasspathname)
        {
            lock (db) {
            // Resolves the class through a subquery on ProductClass by lower-cased path name.
            // Parameters bind in order: first the file name, then the path name. If several
            // classes share the path name, a product in any of them can match, and TOP 1 picks
            // one.
            cmd.CommandText = "Select Top 1 * From [Product] where lcase(Product_FileName) = ? And Product_ClassID in (select productclass_id from [productclass] where lcase(productclass_pathname) = ?)";
            cmd.Parameters.Clear();
            cmd.Parameters.AddWithValue("@filename", productfilename.ToLower());
            cmd.Parameters.AddWithValue("@pathname", productclasspathname.ToLower());
            System.Data.IDataReader dbobj = cmd.ExecuteReader(System.Data.CommandBehavior.SingleRow);
            ProductModel result;
            if (dbobj.Read())
            {
                result = getObj(dbobj);
            }
            else
            {
                result = new ProductModel();
            }
            dbobj.Close();
            dbobj.Dispose();
            cmd.Parameters.Clear();
            return result;
            }
        }

        /// <summary>
        /// Select the last product.
        /// </summary>
        /// <returns>Product Model.</returns>
        public static ProductModel SelectSingle()
        {
            lock (db) {
            // Returns the product with the highest Product_ID. An empty table gives a new
            // ProductModel.
            cmd.CommandText = "Select Top 1 * From [Product] order by Product_ID Desc";
            System.Data.IDataReader dbobj = cmd.ExecuteReader(System.Data.CommandBehavior.SingleRow);
            ProductModel result;
            if (dbobj.Read())
            {
                result = getObj(dbobj);
            }
            else
            {
                result = new ProductModel();
            }
            dbobj.Close();
            dbobj.Dispose();
            return result;
            }
        }
        /// <summary>
        /// Select all products the special class include
        /// </summary>
        /// <param name="classid">Class ID</param>
        /// <returns>Model Array</returns>
        public static ProductModel[] Select(int classid)
        {
            lock (db) {
            // A classid of zero or below means all products. The same condition picks the matching
            // row query below, so the count and the read agree on which rows they cover.
            if (classid > 0)
                cmd.CommandText = "Select count(*) From [Product] where Product_ClassID = " + classid;
            else
                cmd.CommandText = "Select count(*) From [Product]";
            // The array is sized from the count, and rows are then read into it in reader order.
            // No matches give a zero-length array, not null.
            ProductModel[] result = new ProductModel[Convert.ToInt32(cmd.ExecuteScalar())];
            if (classid > 0)
                cmd.CommandText = "Select * From [Product] where Product_ClassID = " + classid;
            else
                cmd.CommandText = "Select * From [Product]";
            System.Data.IDataReader dbobj = cmd.ExecuteReader();
            int i = 0;
            while (dbobj.Read())
            {
                result[i] = getObj(dbobj);
                i++;
            }
            dbobj.Close();
            dbobj.Dispose();
            return result;
            }
        }
        /// <summary>
        /// Select all products the special class include
        /// </summary>
        /// <param name="classid">Class ID</param>
        /// <param name="includechild">Include the child class or not</param>
        /// <returns>Model Array</returns>
        public static ProductModel[] Select(int classid, bool includechild)
        {
            lock (db) {
            int count = 0;
            if (classid > 0)
            {
                if (includechild)
                {
                    // Covers the class itself and its direct children only, meaning classes whose
                    // ProductClass_ParentID is classid. For example, with class 3, child 7 and
                    // grandchild 9, products in 3 and 7 are returned but not those in 9.
                    cmd.CommandText = "Select count(*) From [Product] where Product_ClassID = " + classid + " or Product_ClassID in (select ProductClass_ID From ProductClass Where ProductClass_ParentID = " + classid + ") ";
                    count = Convert.ToInt32(cmd.ExecuteScalar());
                }
                else
                {
                    cmd.CommandText = "Select count(*) From [Product] where Product_ClassID = " + classid;
                    count = Convert.ToInt32(cmd.ExecuteScalar());
                }
            }
            else
            {
                cmd.CommandText = "Select count(*) From [Product]";
                count = Convert.ToInt32(cmd.ExecuteScalar());
            }
            // One count query has run in every branch, so count is set before the array is
            // created. includechild is ignored when classid is zero or below.
            ProductModel[] result = new ProductModel[count];
            if (classid > 0)
            {
                if (includechild)
                {
                    cmd.CommandText = "Select * From [Product] where Product_ClassID = " + classid + " or Product_ClassID in (select ProductClass_ID From ProductClass Where ProductClass_ParentID = " + classid + ") ";
                }
                else
                {
                    cmd.CommandText = "Select * From [Product] where Product_ClassID = " + classid;
                }
            }
            else
            {
                cmd.CommandText = "Select * From [Product]";
            }
            System.Data.IDataReader dbobj = cmd.ExecuteReader();
            int i = 0;
            while (dbobj.Read())
            {
                result[i] = getObj(dbobj);
                i++;
            }
            dbobj.Close();
            dbobj.Dispose();
            return result;
            }
        }

        /// <summary>
        /// Select all products the special class include
        /// </summary>
        /// <returns>Model Array</returns>
        public static ProductModel[] Select()
        {
            lock (db) {
            cmd.CommandText = "Select count(*) From [Product]";
            ProductModel[] result = new ProductModel[Convert.ToInt32(cmd.ExecuteScalar())];
            cmd.CommandText = "Select * From [Product]";
            System.Data.IDataReader dbobj = cmd.ExecuteReader();
            int i = 0;
            while (dbobj.Read())
            {
                result[i] = getObj(dbobj);
                i++;
            }
            dbobj.Close();
            dbobj.Dispose();
            return result;
            }
        }
        /// <summary>
        /// Select specific records in many products
        /// </summary>
        /// <param name="classid">Class ID</param>
        /// <param name="records">How many records u want</param>
        /// <returns>Model Array</returns>
        public static ProductModel[] Select(int classid, int records)
        {
            lock (db) {
            // The array always has exactly records slots, whatever the table holds. A negative
            // records value makes the array constructor throw.
            ProductModel[] result = new ProductModel[records];
            if (classid > 0)
                cmd.CommandText = "Select top " + records + " * From [Product] where Product_ClassID = " + classid;
            else
                cmd.CommandText = "Select top " + records + " * From [Product] ";
            System.Data.IDataReader dbobj = cmd.ExecuteReader();
            int i = 0;
            while (dbobj.Read())
            {
                result[i] = getObj(dbobj);
                i++;
            }
            // Leaves explicit nulls after the last real row. For example, records = 5 with 3
            // matching rows gives products in slots 0 to 2 and null in slots 3 and 4, so callers
            // must check each element.
            while (i < records)
            {
                result[i] = null;
                i++;
            }
            dbobj.Close();
            dbobj.Dispose();
            return result;
            }
        }
        /// <summary>
        /// Delete a record by ID in database
        /// </summary>
        /// <param name="id">ID for delete</param>
        /// <returns>If it is success</returns>
        public static bool Delete(int id)
        {
            lock (db) {
            cmd.CommandText = "Delete From [Product] where Product_ID = " + id;
            // ExecuteNonQuery returns the number of deleted rows. Convert.ToBoolean makes any
            // non-zero count true, and a missing ID returns false.
            return Convert.ToBoolean(cmd.ExecuteNonQuery());
            }
        }

        /// <summary>
        /// Delete all records by class id in database
        /// </summary>
        /// <param name="classid">Class ID for delete</param>
        /// <param name="includechild">Include the child class or not</param>
        /// <returns>If it is success</returns>
        public static bool Delete(int classid, bool includechild)
        {
            lock (db) {
            bool result;
            if (includechild)
            {
                result = true;
                // Deletes products in classid and in its direct child classes, with the same
                // one-level rule as Select(classid, true).
                cmd.CommandText = "Delete From [Product] where Product_ClassID = " + classid + " or Product_ClassID in (Select ProductClass_ID From ProductClass Where ProductClass_ParentID =" + classid + ")";
                // result starts as true, so the And leaves it equal to whether any row was
                // deleted.
                result = result & Convert.ToBoolean(cmd.ExecuteNonQuery());
            }
            else
            {
                cmd.CommandText = "Delete From [Product] where Product_ClassID = " + classid;
                result = Convert.ToBoolean(cmd.ExecuteNonQuery());
            }
            return result;
            }
        }

        /// <summary>
        /// Update a record by ID in database
        /// </summary>
        /// <param name="product">Product Model for Update</param>
        /// <returns>If it is success</returns>
        public static bool Update(ProductModel product)
        {
            lock (db) {
            bool result = false;
            // Passing product.ID leaves the product's own row out of the clash check. The lock is
            // reentrant, so the nested lock in CheckExistFileName does not block. A clash returns
            // false with nothing written.
            if (!CheckExistFileName(product.ID, product.ClassID, product.FileName))
            {
                // The eleven ? placeholders bind by position in the order of the AddWithValue
                // calls below, so that order must match the Set list. The class ID and product ID
                // are inlined, and Product_Date is not updated.
                cmd.CommandText = "Update [Product] Set Product_Name=?,Product_FileName = ?,Product_KeyWords = ?,Product_Description = ?,Product_Detail = ?,Product_Price = ?,Product_LinkTitle = ?,Product_Number = ?,Product_Properties = ?,Product_PicSrc = ?,Product_PicThumb = ?,Product_ClassID = " + product.ClassID + " where Product_ID = " + product.ID;
                cmd.Parameters.Clear();
                cmd.Parameters.AddWithValue("@name", product.Name);
                // Reading FileName goes through the ProductModel getter, so the value saved is the
                // filtered one, or Name_ID when the field is empty.
                cmd.Parameters.AddWithValue("@filename", product.FileName);
                cmd.Parameters.AddWithValue("@keywords", product.Keywords);
                cmd.Parameters.AddWithValue("@description", product.Description);
                cmd.Parameters.AddWithValue("@detail", product.Detail);
                cmd.Parameters.AddWithValue("@price", product.Price);
                cmd.Parameters.AddWithValue("@linktitle", product.LinkTitle);
                cmd.Parameters.AddWithValue("@number", product.Number);
                cmd.Parameters.AddWithValue("@properties", product.Properties);
                cmd.Parameters.AddWithValue("@picsrc", product.PicSrc);
                cmd.Parameters.AddWithValue("@picthumb", product.PicThumb);
                // True when at least one row changed, and false when no row has this ID.
                result = Convert.ToBoolean(cmd.ExecuteNonQuery());
                cmd.Parameters.Clear();
            }
            return result;
            }
        }

        /// <summary>
        /// Add a Product Model to database
        /// </summary>
        /// <param name="product">Product Model for Add</param>
        /// <returns>If it is success</returns>
        public static ProductModel Add(ProductModel product)
        {
            lock (db) {
            // On a clash nothing is inserted and the product is returned with its ID unchanged, so
            // the caller sees failure from the ID.
            if (!CheckExistFileName(product.ID, product.ClassID, product.FileName))
            {
                // The twelve ? placeholders bind by position: name, file name, keywords,
                // description and detail, then the inlined class ID, then date, price, link title,
                // number, properties, picture source and thumbnail.
                cmd.CommandText = "Insert Into [Product] (Product_Name,Product_FileName,Product_KeyWords,Product_Description,Product_Detail,Product_ClassID,Product_Date,Product_Price,Product_LinkTitle,Product_Number,Product_Properties,Product_PicSrc,Product_PicThumb)" + "Values(?, ?, ?, ?, ?, " + product.ClassID + ", ?, ?, ?, ?, ?, ?, ?) ";
                cmd.Parameters.Clear();
                cmd.Parameters.AddWithValue("@name", product.Name);
                cmd.Parameters.AddWithValue("@filename", product.FileName);
                cmd.Parameters.AddWithValue("@keywords", product.Keywords);
                cmd.Parameters.AddWithValue("@description", product.Description);
                cmd.Parameters.AddWithValue("@detail", product.Detail);
                // The date is sent as text from DateTime.ToString, so its format follows the
                // current culture.
                cmd.Parameters.AddWithValue("@date", product.Date.ToString());
                cmd.Parameters.AddWithValue("@price", product.Price);
                cmd.Parameters.AddWithValue("@linktitle", product.LinkTitle);
                cmd.Parameters.AddWithValue("@number", product.Number);
                cmd.Parameters.AddWithValue("@properties", product.Properties);
                cmd.Parameters.AddWithValue("@picsrc", product.PicSrc);
                cmd.Parameters.AddWithValue("@picthumb", product.PicThumb);
                int affected = cmd.ExecuteNonQuery();
                cmd.Parameters.Clear();
                if (affected > 0)
                {
                    // Reads the new ID back by name, class and file name. Sorting descending means
                    // ExecuteScalar takes the highest matching Product_ID. The parameters were
                    // cleared just before, so these two bind as the first and second ?.
                    cmd.CommandText = "select Product_ID From [Product] where product_name = ? and product_classid = " + product.ClassID + " And product_filename = ? Order By Product_ID Desc";
                    cmd.Parameters.AddWithValue("@name", product.Name);
                    cmd.Parameters.AddWithValue("@filename", product.FileName);
                    product.ID = Convert.ToInt32(cmd.ExecuteScalar());
                    cmd.Parameters.Clear();
                }
            }
            return product;
            }
        }
        /// <summary>
        /// Check if it is exist
        /// </summary>
        public static bool CheckExistFileName(int id, int classid, string filename)
        {
            lock (db) {
            bool result;
            // Counts other products in the same class with this exact file name, leaving out the
            // row whose ID is id. Convert.ToBoolean turns one or more matches into true.
            cmd.CommandText = "Select Count(*) From [Product] Where Product_FileName=? And Product_ClassID = " + classid.ToString() + " And Product_ID <> " + id.ToString();
            cmd.Parameters.Clear();
            cmd.Parameters.AddWithValue("@filename", filename);
            result = Convert.ToBoolean(cmd.ExecuteScalar());
            cmd.Parameters.Clear();
            return result;
            }
        }
    }
}
