using System;
using System.Text.RegularExpressions;

namespace Lorvanex.Common
{
    public static class Functions
    {
        ///<summary>
        /// Remove the chars that a file name, a path name or an url can not hold
        /// 
        ///</summary> 
        public static string FilterSpecialCharFromFileOrPathName(string name)
        {
            // Null gives an empty string instead of throwing.
            if (name == null)
            {
                return "";
            }
            // Removes path and URL separators, the characters # % & + ' and all whitespace, so "a
            // b/c.txt" becomes "abc.txt".
            return Regex.Replace(name, @"[\\/:\*\?""<>\|#%&\+'\s]", "");
        }//end public static string FilterSpecialCharFromFileOrPathName
    }//end public class Functions
}
