/*
 * Turns a possibly missing database value into text. For example, ToString(DBNull.Value, "-")
 * gives "-" while ToString(5, "-") gives "5".
 */
using System;

namespace Solredex.CC.DigitalHelper
{
    /// <summary>
    /// 数据类型转换帮助类
    /// </summary>
    public static class DigitalConvert
    {
        /// <summary>
        /// 转换为字符串，值为null或DBNull时返回默认值
        /// </summary>
        public static string ToString(object value, string defaultValue)
        {
            if (value == null || value == DBNull.Value)
            {
                return defaultValue;
            }
            return value.ToString();
        }
    }
}
