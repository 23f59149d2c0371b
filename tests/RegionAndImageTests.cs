/*
 * Checks region lookup from the Region.dll data file and the helper that reads a file into bytes.
 * The area test reads level-0 regions, takes the fourth one's ID and queries that region's
 * children.
 */
using System.Collections.Generic;
using System.IO;
using Solredex.CC.AppStaticHelper;
using Solredex.CC.DigitalHelper;
using Solredex.CC.MainModel;
using Solredex.CC.MainService;
using Xunit;

namespace Solredex.CC.CarteManageUserControl.Tests
{
    public class RegionAndImageTests
    {
        /// <summary>
        /// BindArea 和 BindCity 用控件自己的筛选条件从 Region.dll 取省份和城市
        /// </summary>
        [Fact]
        public void AreaAndCityListsComeFromRegionFile()
        {
            RegionDAL dal = new RegionDAL("Region.dll");
            List<RegionModel> areas = dal.GetListArray("  LEVEL=0  ");
            Assert.Equal(new[] { "北京", "上海", "浙江", "广东" }, areas.ConvertAll(r => r.REGION_NAME));

            // By the previous assertion, areas[3] is 广东, so its children are the cities checked
            // below.
            string areaid = DigitalConvert.ToString(areas[3].REGION_ID, "");
            // Doubling single quotes keeps an ID that contains ' inside the quoted filter literal.
            List<RegionModel> cities = dal.GetListArray(" PARENT_ID='" + areaid.Replace("'", "''") + "'  ");
            Assert.Equal(new[] { "广州", "深圳", "佛山" }, cities.ConvertAll(r => r.REGION_NAME));
            // An unknown parent gives an empty list, not null.
            Assert.Empty(dal.GetListArray(" PARENT_ID='99'  "));
            Assert.Equal("", DigitalConvert.ToString(null, ""));
        }

        /// <summary>
        /// 下载完成后读取文件字节；文件不存在时为空数组
        /// </summary>
        [Fact]
        public void BindImageByteReadsFileOrGivesEmpty()
        {
            string path = Path.GetTempFileName();
            File.WriteAllBytes(path, new byte[] { 1, 2, 3 });
            Assert.Equal(new byte[] { 1, 2, 3 }, ImageConvert.BindImageByte(path));
            File.Delete(path);
            // After deletion the read fails, and BindImageByte returns an empty array instead of
            // throwing.
            Assert.Empty(ImageConvert.BindImageByte(path));
        }
    }
}
