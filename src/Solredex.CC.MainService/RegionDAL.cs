/*
 * Loads the whole region file into memory once at construction. It answers filtered queries
 * against the file's REGION table with DataTable.Select and returns ID and name pairs.
 */
using System.Collections.Generic;
using System.Data;
using Solredex.CC.MainModel;

namespace Solredex.CC.MainService
{
    /// <summary>
    /// 地区数据访问类，数据来自地区数据文件（XML格式的DataSet）
    /// </summary>
    public class RegionDAL
    {
        private DataTable m_regionTable;

        /// <param name="path">地区数据文件路径</param>
        public RegionDAL(string path)
        {
            DataSet dataSet = new DataSet();
            dataSet.ReadXml(path);
            m_regionTable = dataSet.Tables["REGION"];
        }

        /// <summary>
        /// 按条件获取地区列表
        /// </summary>
        /// <param name="strWhere">筛选条件，如 LEVEL=0</param>
        public List<RegionModel> GetListArray(string strWhere)
        {
            List<RegionModel> list = new List<RegionModel>();
            // The condition uses DataColumn expression syntax. No match gives an empty list, and a
            // missing REGION table makes this throw.
            foreach (DataRow row in m_regionTable.Select(strWhere))
            {
                list.Add(new RegionModel { REGION_ID = row["REGION_ID"].ToString(), REGION_NAME = row["REGION_NAME"].ToString() });
            }
            return list;
        }
    }
}
