/*
 * Converts config text cells into usable values. It turns newline markers into real newlines and
 * splits delimited strings into lists of strings, ints or uints. ToIntList and ToUintList both
 * build on ToStringList, and StringIsNull decides which cells count as having no value.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 配置文件解析类
/// </summary>
 public static class ConfigParse
{
    /// <summary>
    /// 将字符串中的换行符号转换为换行
    /// </summary>
    public static string ReplaceNewLineSymbol(string str)
    {
        // Both the two-character backslash-n sequence and "/n" become real newlines, so "a/nb"
        // becomes two lines; a null string throws.
        string result = str.Replace("\\n", "\n");
        result = result.Replace("/n", "\n");
        return result;
    }

    /// <summary>
    /// 字符串为空
    /// </summary>
    public static bool StringIsNull(string str)
    {
        // "0" counts as empty along with null and "", so a config cell holding 0 means no list.
        return string.IsNullOrEmpty(str) || str == "0";
    }

    /// <summary>
    /// 将数字字符串分解为列表
    /// </summary>
    public static List<string> ToStringList(string str, char factor = ',')
    {
        // Null, "" and "0" give null rather than an empty list; callers must check for it.
        if (StringIsNull(str))
        {
            return null;
        }

        List<string> returnList = new List<string>();
        string[] strArray = str.Split(factor);
        returnList.AddRange(strArray);
        // Drops just one trailing empty entry left by a final delimiter: "1,2," gives ["1","2"],
        // while the inner empty entry in "1,,2" stays.
        if (String.IsNullOrEmpty(returnList[returnList.Count - 1]))
        {
            returnList.RemoveAt(returnList.Count - 1);
        }
        return returnList;
    }

    /// <summary>
    /// 将数字字符串分解为列表
    /// </summary>
    public static List<int> ToIntList(string str, char factor = ',')
    {
        List<int> returnList = new List<int>();
        List<string> strList = ToStringList(str, factor);

        // An empty or "0" cell gives an empty list, never null, and empty entries are skipped, so
        // "1,,2" gives [1,2]. A non-numeric or out-of-range entry makes Int32.Parse throw.
        if (strList != null && strList.Count > 0)
        {
            int numOfList = strList.Count;
            for (int i = 0; i < numOfList; i++)
            {
                if (string.IsNullOrEmpty(strList[i]))
                {
                    continue;
                }
                int ele = Int32.Parse(strList[i]);
                returnList.Add(ele);
            }
        }

        return returnList;
    }

    /// <summary>
    /// 将数字字符串分解为列表
    /// </summary>
    public static List<uint> ToUintList(string str, char factor = ',')
    {
        List<uint> returnList = new List<uint>();
        List<string> strList = ToStringList(str, factor);

        if (strList != null && strList.Count > 0)
        {
            int numOfList = strList.Count;
            for (int i = 0; i < numOfList; i++)
            {
                if (string.IsNullOrEmpty(strList[i]))
                {
                    continue;
                }
                // UInt32.Parse throws on a negative entry such as "-1", as well as on non-numeric
                // text.
                uint ele = UInt32.Parse(strList[i]);
                returnList.Add(ele);
            }
        }

        return returnList;
    }
}
