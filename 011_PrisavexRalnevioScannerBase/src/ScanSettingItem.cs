/*
 * Defines the preset modes and the per-scanner settings that XmlSerializer reads from
 * ScanSetting.xml. Clone gives an item with its own FlatSetting and ADFSetting copies. Changing a
 * setting on the copy therefore leaves the original untouched, while the immutable string fields
 * can be shared.
 */
using System;
using System.Xml.Serialization;

namespace Prisavex.Ralnevio.ScannerBase
{
    /// <summary>
    /// 扫描参数方式；下拉框的顺序与取值一致
    /// </summary>
    public enum ScannerParamType
    {
        常规,
        字迹较淡,
        字迹较浓,
        自定义,
        /// <summary>
        /// WTScanSetting.GetDefaultScan turns this mode into a grey-scale 200 dpi scan.
        /// </summary>
        Image
    }

    /// <summary>
    /// 一种扫描仪的扫描界面设置
    /// </summary>
    public class ScanSettingItem : ICloneable
    {
        public string ID;
        public string MainTypeID;
        public string SubTypeID;
        public string OcrType;
        public string TwainDsName;
        public bool IsStep;
        public bool IsUseTwain;
        public bool ShowTwainPanel;

        /// <summary>
        /// 平板扫描设置
        /// </summary>
        public ScanSettingItemSetting FlatSetting;

        /// <summary>
        /// 进纸器扫描设置
        /// </summary>
        public ScanSettingItemADFSetting ADFSetting;

        public object Clone()
        {
            ScanSettingItem item = (ScanSettingItem)MemberwiseClone();
            // A null FlatSetting or ADFSetting stays null in the clone.
            if (FlatSetting != null)
                item.FlatSetting = (ScanSettingItemSetting)FlatSetting.Clone();
            if (ADFSetting != null)
                item.ADFSetting = (ScanSettingItemADFSetting)ADFSetting.Clone();
            return item;
        }
    }

    /// <summary>
    /// 扫描参数，均以字符串保存
    /// </summary>
    public class ScanSettingItemSetting : ICloneable
    {
        public string Brightness;
        public string Contrast;
        public string ImageType;
        public string Resolution;
        public string Threshold;
        public string Rotate;
        public string X;
        public string Y;
        public string Right;
        public string Bottom;

        public object Clone()
        {
            // A shallow copy is enough because every field is a string. The runtime type is kept,
            // so cloning an ADF setting yields a ScanSettingItemADFSetting.
            return MemberwiseClone();
        }
    }

    /// <summary>
    /// 进纸器扫描参数
    /// </summary>
    public class ScanSettingItemADFSetting : ScanSettingItemSetting
    {
    }
}
