/*
 * Holds one product's fields in memory for the Product data methods. The constructor's defaults
 * act as a not-found record: Product's single-row lookups return such an object when no row
 * matches. GetValue turns a case-insensitive attribute name into text. The LinkTitle and FileName
 * getters fill empty values from Name and store the result, and FileName is also passed through
 * the shared filter from Lorvanex.Common.
 */
using System;
using Lorvanex.Common;

namespace Lorvanex.Objects
{
    /// <summary>
    /// To Store Product's Information
    /// </summary>
    public class ProductModel
    {
        /// <summary>
        /// Stays -1 until the object is loaded from a row or Product.Add reads back the generated
        /// ID.
        /// </summary>
        private int id;
        private int classid;
        private string name;
        private string filename;
        private string keywords;
        private string description;
        private string linktitle;
        private string number;
        private string detail;
        private string properties;
        private string picthumb;
        private string picsrc;
        /// <summary>
        /// Passed to the database as a double in both Update and Add.
        /// </summary>
        private double price;
        private DateTime date;

        /// <summary>
        /// This MOdel's constructor
        /// </summary>
        public ProductModel()
        {
            // An ID of -1 together with the "NotFound" texts marks an object that was not read
            // from the database.
            id = -1;
            classid = 0;
            // A new product takes the current local time, and Product.Add stores that as
            // Product_Date.
            date = DateTime.Now;
            name = "NotFound";
            filename = "NotFound";
            keywords = "NotFound";
            description = "NotFound";
            detail = "NotFound";
            linktitle = "NotFound";
            number = "Null";
            picsrc = "NotFound.gif";
            picthumb = "NotFound_Thumb.gif";
            price = 0.0;
            properties = "";
        }

        /// <summary>
        /// Return valude according to att name.
        /// </summary>
        /// <param name="attname">Attribute name</param>
        public string GetValue(string attname)
        {
            string result = "";
            // Attribute names are matched case-insensitively, and any unknown name returns Name.
            // Each case reads through the property rather than the field, so "linktitle" and
            // "filename" get the getters' fallbacks and filtering.
            switch (attname.ToLower())
            {
                case "id":
                    result = ID.ToString();
                    break;
                case "classid":
                    result = ClassID.ToString();
                    break;
                case "date":
                    // Uses a fixed custom pattern of year, month and day with literal characters
                    // between them, so the output does not follow the culture's short date format.
                    result = Date.ToString("yyyy年MM月dd日");
                    break;
                case "filename":
                    result = FileName.ToString();
                    break;
                case "keywords":
                    result = Keywords.ToString();
                    break;
                case "description":
                    result = Description.ToString();
                    break;
                case "detail":
                    result = Detail.ToString();
                    break;
                case "linktitle":
                    result = LinkTitle.ToString();
                    break;
                case "price":
                    result = Price.ToString();
                    break;
                case "number":
                    result = Number.ToString();
                    break;
                case "picthumb":
                    result = PicThumb.ToString();
                    break;
                case "picsrc":
                    result = PicSrc.ToString();
                    break;
                case "properties":
                    result = Properties.ToString();
                    break;
                default:
                    result = Name;
                    break;
            }
            return result;
        }

        /// <summary>
        /// Get or Set ID
        /// </summary>
        public int ID
        {
            get { return id; }
            set { id = value; }
        }
        /// <summary>
        /// Get or Set Class ID
        /// </summary>
        public int ClassID
        {
            get { return classid; }
            set { classid = value; }
        }
        /// <summary>
        /// Get or Set Link Title
        /// </summary>
        public string LinkTitle
        {
            get
            {
                // A null or empty link title is replaced by Name, and that value is stored, so
                // later changes to Name no longer affect it.
                if (linktitle == null || linktitle.Length < 1)
                    linktitle = Name;
                return linktitle;
            }
            set
            {
                linktitle = value;
            }
        }
        /// <summary>
        /// Get or Set Name
        /// </summary>
        public string Name
        {
            get { return name; }
            set { name = value; }
        }
        /// <summary>
        /// Get or Set FileName
        /// </summary>
        public string FileName
        {
            get
            {
                // A null or empty file name is rebuilt from Name and the current ID and stored.
                // For example, Name "Lamp" with ID 12 gives "Lamp_12".
                if (filename == null || filename.Length < 1)
                    filename = Name + "_" + id.ToString();
                // Only the returned value is filtered, and the field keeps the unfiltered text.
                // Product's checks and writes use this filtered result.
                return Functions.FilterSpecialCharFromFileOrPathName(filename);
            }
            set { filename = value; }
        }
        /// <summary>
        /// Get or Set KeyWords
        /// </summary>
        public string Keywords
        {
            get { return keywords; }
            set { keywords = value; }
        }
        /// <summary>
        /// Get or Set Description
        /// </summary>
        public string Description
        {
            get { return description; }
            set { description = value; }
        }
        /// <summary>
        /// Get or Set Detail
        /// </summary>
        public string Detail
        {
            get { return detail; }
            set { detail = value; }
        }
        /// <summary>
        /// Get or Set Number
        /// </summary>
        public string Number
        {
            get { return number; }
            set { number = value; }
        }
        /// <summary>
        /// Get or Set Price
        /// </summary>
        public double Price
        {
            get { return price; }
            set { price = value; }
        }
        /// <summary>
        /// Get or Set Properties
        /// </summary>
        public string Properties
        {
            get { return properties; }
            set { properties = value; }
        }
        /// <summary>
        /// Get or Set picture's pathname
        /// </summary>
        public string PicThumb
        {
            get { return picthumb; }
            set { picthumb = value; }
        }
        public string PicSrc
        {
            get { return picsrc; }
            set { picsrc = value; }
        }
        /// <summary>
        /// Get or Set Date
        /// </summary>
        public DateTime Date
        {
            get { return date; }
            set { date = value; }
        }
    }
}
