/*
 * Holds the one device table the program shares and the file it came from; Load has to run before
 * Save or an update, since both use the stored path and table.
 */
using System.Data;

namespace DORTATEC
{
    /// <summary>
    /// 设备表：保存在数据文件中（DataTable的XML及其架构）
    /// </summary>
    public static class DeviceDataAccess
    {
        private static string filePath;
        public static DataTable tableDevice;

        /// <summary>
        /// 从数据文件加载设备表
        /// </summary>
        public static DataTable Load(string path)
        {
            filePath = path;
            tableDevice = new DataTable();
            tableDevice.ReadXml(path);
            return tableDevice;
        }

        /// <summary>
        /// 保存设备表到数据文件
        /// </summary>
        public static void Save()
        {
            // Writing the schema with the data lets a later DataTable.ReadXml rebuild the columns.
            tableDevice.WriteXml(filePath, XmlWriteMode.WriteSchema);
        }

        /// <summary>
        /// 更新设备的一个字段并保存
        /// </summary>
        public static void UpdateDeviceByDeviceGuid(string deviceGuid, string field, string value)
        {
            // Every row with the guid is updated, and the file is saved even when no row matched.
            foreach (DataRow row in tableDevice.Rows)
            {
                if (row["DeviceGuid"].ToString() == deviceGuid)
                    row[field] = value;
            }
            Save();
        }
    }
}
