/*
 * tabcol holds a schema, a table and a list of column entries, and ToString renders them as
 * attribute-style text with each column's values in square brackets.
 */
using System;
using System.Data.SqlTypes;
using Microsoft.SqlServer.Server;
using System.Collections.Generic;

namespace brariDex 
{
	[Serializable]
	 public class tabcol 
	{
		public	string schema;
		public	string table;
		public	List<colval>  colvals = new List<colval>();
 
		public tabcol(){}
		public tabcol(string table_){table = table_; }
		public tabcol(string schema_, string table_){schema = schema_; table = table_;}
		public override string ToString()
		{
			// Without a table there is nothing to render, so the result is null.
			if (table == null) return null;
			string shem = schema == null ? "" : "user=\"" + schema + "\" "; 
			string  tabl = "tab=\"" + table ;
			string  llco= "col=\"" ; 
			string  ltyp = "typ=\"" ; 
			string  lval = "val=\"" ; 
			string  lfrm = "frm=\"" ; 
			foreach (colval a in colvals) 	
			{
				// Null parts fall back to defaults: the column to "key", the type to "I" and the
				// value to "null".
				llco+="[" + (a._col == null ? "key" : a._col) + "]";
				ltyp+="["+ (a._typ == null ? "I" : a._typ) + "]";
				lval+="[" + (a._val == null ? "null" : a._val) + "]";
				lfrm+="[" + (a._frm == null ? "" : a._frm) +  "]";
			}
			lfrm+="\" ";
			// The frm section is dropped when every entry is "[]". For example, with 2 columns and
			// no formats the text is frm="[][]" followed by a space, which has length 11 = 7 + 2 *
			// 2.
			if (lfrm.Length == 7 + colvals.Count * 2) lfrm="";
			return shem + tabl+   "\" " + llco + "\" " + 	ltyp + "\" " + 	lval + 	"\" " + 	lfrm;
		}
		// ------------------------------------------------------------
	   [Serializable]
		public class colval 
		{
			public	string _col;
			public	string _typ;
			public	string _val;
			public	string _frm;

			public colval (){}
			public colval (string colname){_col = colname;	}
		}
 
	}
}
