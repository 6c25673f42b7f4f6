/*
 * Runs SQL against one SQLite connection and maps .NET objects onto tables by reflection. The
 * query methods run a statement, read each row as a name/value collection and return one named
 * column as a string array. ExportTable streams every column of every row to a writer or to the
 * console. CreateTable and InsertObject both take their column list from getFieldInfos, so the
 * same public fields without XmlIgnore define both the table and the inserted values. Connection
 * strings and SQL templates come from the shared string table.
 */
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.Windows.Forms;
using System.Data;
using System.Collections;
using System.Xml.Serialization;
using System.Reflection;
using System.IO;
using System.Data.Common;
using System.Collections.Specialized;

namespace DataAccess
{
    /// <summary>
    /// Thin wrapper over one SQLite connection; open it with Open or OpenFile before any other
    /// call.
    /// </summary>
    public class SQLiteHelper
    {
        /// <summary>
        /// Assigned anew by each Open or OpenFile call and null until one of them runs.
        /// </summary>
        private SQLiteConnection connection;

        public void Open()
        {
            connection = new SQLiteConnection(Strings.StringTable.StringEntry4());
            connection.Open();
        }

        public void Close()
        {
            connection.Close();
        }

        /// <summary>
        /// The file name is put into a string-table format to build the connection string.
        /// </summary>
        public void OpenFile(string strFilename)
        {
            string connectString = String.Format(Strings.StringTable.StringEntry5(), strFilename);
            connection = new SQLiteConnection(connectString);
            connection.Open();
        }

        /// <summary>
        /// Chooses between two string-table formats by whether strT1Columns is null. Only
        /// strT2Columns and strDataID are substituted, so the first argument acts only as a switch.
        /// </summary>
        static public string BuildWhereClause(string strT1Columns, string strT2Columns, string strDataID)
        {
            string strSQL = Strings.StringTable.StringEntry3();

            if (strT1Columns != null)
            {
                strSQL += String.Format(Strings.StringTable.StringEntry6(), strT2Columns, strDataID);
            }
            else
            {
                strSQL += String.Format(Strings.StringTable.StringEntry7(), strT2Columns);
            }
            return strSQL;
        }


        /// <summary>
        /// Binds strParams by position, runs strSQLString and returns the value of column
        /// strWhatValue from each row in order; a row without that column contributes null.
        /// </summary>
        public string[] QueryColumnValues(
                 string strWhatName,
                 string strWhatValue,
                 string strSQLString,
                 string[] strParams
             )
        {
            SQLiteCommand sqliteCommand = new SQLiteCommand(strSQLString, connection);

            for (int i = 0; i < strParams.Length; i++)
            {
                if (strParams[i] != null)
                {
                    // Names are a string-table prefix plus the 1-based position, and null entries
                    // are skipped without renumbering: {"a", null, "c"} binds prefix1 and prefix3
                    // and leaves prefix2 unbound.
                    String strParamName = Strings.StringTable.StringEntry8() + (i + 1);
                    SQLiteParameter myParam = new SQLiteParameter(strParamName, strParams[i]);
                    sqliteCommand.Parameters.Add(myParam);
                }
            }
            SQLiteDataReader reader = sqliteCommand.ExecuteReader();

            ArrayList tmpArr = new ArrayList();
            String tmpStr;
            NameValueCollection collection;

            while (reader.Read())
            {
                // GetValues gives the row as a collection keyed by column name, so strWhatValue
                // must match the result column's name or alias.
                collection = reader.GetValues();
                tmpStr = collection[strWhatValue];
                tmpArr.Add(tmpStr);
            }
            reader.Close();
            sqliteCommand.Dispose();

            // The ArrayList is copied into a typed array; a query with no rows gives an empty
            // array, not null.
            String[] strArray = new String[tmpArr.Count];
            tmpArr.CopyTo(0, strArray, 0, strArray.Length);


            return strArray;

        }

        /// <summary>
        /// Same as QueryColumnValues without parameter binding, so the SQL text must be complete.
        /// </summary>
        public string[] QueryColumn(string strWhatName, string strWhatValue, string strSQLString)
        {
            SQLiteCommand sqliteCommand = new SQLiteCommand(strSQLString, connection);
            SQLiteDataReader reader = sqliteCommand.ExecuteReader();
            ArrayList tmpArr = new ArrayList();
            String tmpStr;
            NameValueCollection collection;

            while (reader.Read())
            {
                collection = reader.GetValues();
                tmpStr = collection[strWhatValue];
                tmpArr.Add(tmpStr);
            }
            reader.Close();
            sqliteCommand.Dispose();

            String[] strArray = new String[tmpArr.Count];
            tmpArr.CopyTo(0, strArray, 0, strArray.Length);


            return strArray;

        }


        /// <summary>
        /// A null writer sends the text to the console; otherwise each piece is flushed at once, so
        /// a partial export survives a later exception.
        /// </summary>
        private void writeOut(StreamWriter fwrite, string strText)
        {
            if (fwrite == null)
            {
                Console.Write(strText);
            }
            else
            {
                fwrite.Write(strText);
                fwrite.Flush();
            }
        }

        /// <summary>
        /// Gets the zero-based column index and the raw value, and returns the text to write in its
        /// place.
        /// </summary>
        public delegate string CALLBACK_transformColumn(
            int columnIndex, string strColumn);



        /// <summary>
        /// Writes each row as its columns joined by strCSVDelimiter, then a string-table row
        /// terminator. For example, values 1 and a with delimiter ';' give 1;a followed by the
        /// terminator.
        /// </summary>
        public void ExportTable(string
            strSQLString, StreamWriter fwrite, string strCSVDelimiter, CALLBACK_transformColumn callback)
        {
            SQLiteCommand sqliteCommand = new SQLiteCommand(strSQLString, connection);
            SQLiteDataReader reader = sqliteCommand.ExecuteReader();

            while (reader.Read())
            {
                NameValueCollection collection = reader.GetValues();


                for (int i = 0; i < collection.Count; i++)
                {
                    string strColumn = collection[i];

                    if (callback != null)
                    {
                        strColumn = callback(i, strColumn);
                    }
                    writeOut(fwrite, strColumn);
                    if (i + 1 < collection.Count)
                    {
                        writeOut(fwrite, strCSVDelimiter);
                    }
                }
                writeOut(fwrite, Strings.StringTable.StringEntry9());
            }
            reader.Close();
            sqliteCommand.Dispose();
            


        }

        /// <summary>
        /// Builds one parameterized insert for obj from the same filtered fields as CreateTable, so
        /// the table needs a column for each public field of type that lacks XmlIgnore.
        /// </summary>
        public void InsertObject(string tableName, object obj, Type type)
        {
            String strInsert = String.Format(Strings.StringTable.StringEntry10(), tableName);

            FieldInfo[] varArray = getFieldInfos(type);


            // Each field adds a formatted snippet, then a separator, or the closing fragment after
            // the last one. With fields A and B the text is template, A, separator, B, close.
            for (int i = 0; i < varArray.Length; i++)
            {
                string strFieldName = varArray[i].Name;
                strInsert += String.Format(Strings.StringTable.StringEntry11(), strFieldName);
                if (i + 1 < varArray.Length)
                {
                    strInsert += Strings.StringTable.StringEntry12();
                }
                else
                {

                    strInsert += Strings.StringTable.StringEntry13();
                }
            }

            SQLiteCommand sqliteCommand = new SQLiteCommand(strInsert, connection);

            for (int i = 0; i < varArray.Length; i++)
            {
                // Looks the field up again by name on type; GetField finds public fields, which
                // matches the filter used for the column list.
                FieldInfo var = type.GetField(varArray[i].Name);
                Object value = var.GetValue(obj);
                // Parameter names are a string-table prefix plus the field name.
                sqliteCommand.Parameters.Add(new SQLiteParameter(Strings.StringTable.StringEntry14() + varArray[i].Name, value));

            }

            sqliteCommand.ExecuteNonQuery();
        }



        /// <summary>
        /// Returns false only for fields marked with XmlIgnore.
        /// </summary>
        static private bool isSerializable(FieldInfo finf)
        {
            object[] attrs = finf.GetCustomAttributes(typeof(XmlIgnoreAttribute), false);
            if ((attrs != null) && (attrs.Length > 0))
            {
                return false;
            }
            return true;
        }

        static private FieldInfo[] getFieldInfos(Type type)
        {
            // GetFields returns public instance and static fields, constants included, so any
            // public field that must not become a column needs XmlIgnore.
            FieldInfo[] varArray = type.GetFields();
            ArrayList newArr = new ArrayList();

            for (int i = 0; i < varArray.Length; i++)
            {
                if (isSerializable(varArray[i]))
                {
                    newArr.Add(varArray[i]);
                }
            }
            FieldInfo[] retVal = new FieldInfo[newArr.Count];
            newArr.CopyTo(retVal);
            return retVal;           

        }

        public void CreateTable(Type type, string tableName)
        {

            FieldInfo[] varArray = getFieldInfos(type);
            String strSQL = String.Format(Strings.StringTable.StringEntry15(), tableName);

            for (int i = 0; i < varArray.Length; i++)
            {
                string strFieldName = varArray[i].Name;
                String strSnippet = String.Format(Strings.StringTable.StringEntry16(), strFieldName);
                // Fields of type int and bool get their own column snippets; every other type,
                // including uint and string, falls back to the default snippet.
                if (varArray[i].FieldType == typeof(int))
                {
                    strSnippet = String.Format(Strings.StringTable.StringEntry17(), strFieldName);
                }
                else if (varArray[i].FieldType == typeof(bool))
                {
                    strSnippet = String.Format(Strings.StringTable.StringEntry18(), strFieldName);
                }
                
                strSQL += strSnippet;
                if (i + 1 < varArray.Length)
                {
                    strSQL += Strings.StringTable.StringEntry12();
                }
                else
                {
                    strSQL += Strings.StringTable.StringEntry13();
                }
            }


            executeSQLNonQuery(strSQL);
        }

        private void executeSQLNonQuery(string strSQL)
        {
            SQLiteCommand sqliteCommand = new SQLiteCommand(strSQL, connection);
            sqliteCommand.ExecuteNonQuery();
        }



    }
}
