using System;

namespace Lorvanex.Objects
{
    /// <summary>
    /// Defaults of ID -1 and "NotFound" mark the model SelectSingle returns for a missing row.
    /// </summary>
    public class AppParameterModel
    {
        private int id;
        private string name;
        private string type;
        private string value;

        public AppParameterModel()
        {
            ID = -1;
            Name = "NotFound";
            Type = "single";
            // Empty rather than null, so every parameter puts a string into Application.
            Value = "";
        }//end public AppParameterModel()

        public int ID
        {
            get { return id; }
            set { id = value; }
        }//end public int ID

        public string Name
        {
            get { return name; }
            set { name = value; }
        }//end public string Name

        ///<summary>
        /// "single", "mutiple" or "html"
        /// 
        ///</summary> 
        public string Type
        {
            get { return type; }
            set { type = value; }
        }//end public string Type

        public string Value
        {
            get { return this.value; }
            set { this.value = value; }
        }//end public string Value
    }//end public class AppParameterModel
}
