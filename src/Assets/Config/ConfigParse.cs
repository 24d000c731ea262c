/*
 * Helpers that turn raw table cell text into values: newline escapes, empty checks, quote
 * stripping, and splitting into string, int or uint lists. The int and uint parsers build on
 * ToStringList and share its handling of empty cells.
 */
using System;
using System.Collections.Generic;

namespace Assets.Config
{
    //转表数据读取解析
    public static class ConfigParse
    {
        /// <summary>
        /// 转译表格内的\n
        /// </summary>
        public static string ReplaceNewLineSymbol(string str)
        {
            // Both the literal backslash-n and /n become real line breaks, so a/nb becomes a, a
            // line break, then b.
            string tempStr = str.Replace("\\n", "\n");
            tempStr = tempStr.Replace("/n", "\n");
            return tempStr;
        }

        /// <summary>
        /// 判断字段是否为空
        /// </summary>
        public static bool StringIsNull(string str)
        {
            // A cell holding just 0 also counts as empty, so ToStringList returns null for it.
            return string.IsNullOrEmpty(str) || str == "0";
        }

        /// <summary>
        /// 去除""
        /// </summary>
        public static string DelQuotationMarks(string str)
        {
            // When the text starts with a quote, the first and last characters are removed, so
            // "abc" becomes abc.
            if (str.IndexOf('"') == 0)
            {
                str = str.Substring(1, str.Length - 2);
            }
            return str;
        }

        /// <summary>
        /// 转换为字符串列表
        /// </summary>
        public static List<string> ToStringList(string str,char factor= ',')
        {
            if (StringIsNull(str))
                return null;

            List<string> value = new List<string>();
            string[] temp = str.Split(factor);
            value.AddRange(temp);

            // Only one trailing empty item is removed, so "1,2," gives [1,2] while "1,,2" keeps
            // its empty middle item.
            if (string.IsNullOrEmpty(value[value.Count - 1]))
            {
                value.RemoveAt(value.Count - 1);
            }

            return value;
        }

        /// <summary>
        /// 转换为整形列表
        /// </summary>
        public static List<int> ToIntList(string str, char factor = ',')
        {
            // Never returns null: empty or 0 input gives an empty list, and empty items are
            // skipped, so "1,,2" gives [1,2].
            List<int> value = new List<int>();
            List<string> temp = ToStringList(str,factor);
            if (temp != null && temp.Count > 0)
            {
                var length = temp.Count;
                for (int i = 0; i < length; i++)
                {
                    if (string.IsNullOrEmpty(temp[i]))
                    {
                        continue;
                    }

                    var intValue = int.Parse(temp[i]);
                    value.Add(intValue);
                }
            }
            return value;
        }

        /// <summary>
        /// 转换为无符号整形列表
        /// </summary>
        public static List<uint> ToUintList(string str, char factor = ',')
        {
            // Same steps as ToIntList but with uint.Parse, so a negative item throws instead of
            // being added.
            List<uint> value = new List<uint>();
            List<string> temp = ToStringList(str,factor);
            if (temp != null && temp.Count > 0)
            {
                var length = temp.Count;
                for (int i = 0; i < length; i++)
                {
                    if (string.IsNullOrEmpty(temp[i]))
                    {
                        continue;
                    }

                    var intValue = uint.Parse(temp[i]);
                    value.Add(intValue);
                }
            }
            return value;
        }


    }
}
