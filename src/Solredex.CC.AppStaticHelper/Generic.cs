/*
 * Copies property values between two unrelated types by reflection, so one type can be filled from
 * another.
 */
using System.Reflection;

namespace Solredex.CC.AppStaticHelper
{
    /// <summary>
    /// 通用帮助类
    /// </summary>
    public static class Generic
    {
        /// <summary>
        /// 把源对象的每个属性复制到目标对象同名同类型的属性上
        /// </summary>
        /// <param name="source">源对象</param>
        /// <param name="vo">目标对象</param>
        /// <returns>目标对象</returns>
        public static object copyObject2Vo(object source, object vo)
        {
            // A null source or target throws here, before anything is copied.
            foreach (PropertyInfo property in source.GetType().GetProperties())
            {
                PropertyInfo target = vo.GetType().GetProperty(property.Name);
                // A value is copied only when the types match exactly. A long? to long pair is
                // skipped, as is a string path to a byte[] image, and skipped properties keep the
                // target's value.
                if (property.CanRead && target != null && target.CanWrite && target.PropertyType == property.PropertyType)
                {
                    target.SetValue(vo, property.GetValue(source, null), null);
                }
            }
            // Returns the same target instance so the caller can cast it in one expression.
            return vo;
        }
    }
}
