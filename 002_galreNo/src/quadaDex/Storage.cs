/*
 * Keeps settings in an XmlDocument and reads and writes attributes of one selected element. Select
 * an element first with SelectNodeBySet, SelectNode2 or SelectNode3; until then getters return
 * their default and setters do nothing. Typed getters parse through the VarExtension helpers,
 * setters store values as text, and XMLText returns the whole document for saving.
 */
using System;
using System.Xml;

namespace quadaDex
{
    /// <summary>
    /// XML配置文本:&lt;root&gt;下的每个&lt;item&gt;节点以属性保存值,如
    /// &lt;root&gt;&lt;item id="set" Width="100" /&gt;&lt;/root&gt;
    /// </summary>
    public class Storage
    {
        private readonly XmlDocument doc = new XmlDocument();
        private XmlElement node = null;
        public Storage()
        {
            // Empty text isn't valid XML, so a new Storage starts as an empty <root />.
            SetXML("");
        }
        public Storage(string xml)
        {
            SetXML(xml);
        }
        /// <summary>
        /// 载入XML文本,空文本或错误文本时为空配置
        /// </summary>
        public void SetXML(string xml)
        {
            try
            {
                doc.LoadXml(xml);
            }
            catch
            {
                doc.LoadXml("<root />");
            }
            // Loading replaces the document content, so the selection is cleared rather than left
            // on an element no longer in it.
            node = null;
        }
        public string XMLText
        {
            get { return doc.OuterXml; }
        }
        /// <summary>
        /// 选择id为set的节点,不存在时创建
        /// </summary>
        public void SelectNodeBySet()
        {
            SelectNode2("id", "set");
        }
        /// <summary>
        /// 选择属性attr等于value的节点,不存在时创建
        /// </summary>
        public void SelectNode2(string attr, string value)
        {
            foreach (XmlNode item in GetList())
            {
                // Non-element children such as comments are skipped; any element name matches, and
                // among duplicates the first one wins.
                if (item is XmlElement e && e.GetAttribute(attr) == value)
                {
                    node = e;
                    return;
                }
            }
            node = doc.CreateElement("item");
            node.SetAttribute(attr, value);
            // A missing element is created, so selecting only in order to read still adds an item
            // to the document.
            doc.DocumentElement.AppendChild(node);
        }
        /// <summary>
        /// 选择指定节点(来自GetList)
        /// </summary>
        public void SelectNode3(XmlNode xmlNode)
        {
            // A node that isn't an element leaves nothing selected.
            node = xmlNode as XmlElement;
        }
        /// <summary>
        /// 根节点下的所有节点
        /// </summary>
        public XmlNodeList GetList()
        {
            return doc.DocumentElement.ChildNodes;
        }
        public string GetAttrValue(string name)
        {
            return GetAttrValue(name, "");
        }
        public string GetAttrValue(string name, string defValue)
        {
            if (node == null || !node.HasAttribute(name))
            {
                return defValue;
            }
            return node.GetAttribute(name);
        }
        public int GetAttrValue(string name, int defValue)
        {
            // A null default tells a missing attribute from an empty one: missing gives defValue,
            // while Width="" gives 0 because the empty string fails to parse.
            string str = GetAttrValue(name, null);
            return str == null ? defValue : str.ToInt();
        }
        public double GetAttrValue(string name, double defValue)
        {
            string str = GetAttrValue(name, null);
            return str == null ? defValue : str.ToDouble();
        }
        public bool GetAttrValue(string name, bool defValue)
        {
            string str = GetAttrValue(name, null);
            // An empty attribute reads as false, not as defValue.
            return str == null ? defValue : str.ToBool();
        }
        public DateTime GetAttrValue(string name, DateTime defValue)
        {
            return GetAttrValue(name, null).ToDateTime(defValue);
        }
        public int GetAttrValueByInt(string name, int defValue)
        {
            return GetAttrValue(name, defValue);
        }
        public bool GetAttrValueByBool(string name, bool defValue)
        {
            return GetAttrValue(name, defValue);
        }
        public void SetAttrValue(string name, string value)
        {
            if (node != null)
            {
                node.SetAttribute(name, value);
            }
        }
        public void SetAttrValue(string name, int value)
        {
            SetAttrValue(name, value.ToString());
        }
        public void SetAttrValue(string name, double value)
        {
            SetAttrValue(name, value.ToString());
        }
        public void SetAttrValue(string name, bool value)
        {
            // Booleans are stored as 1 or 0, which ToBool reads back.
            SetAttrValue(name, value ? "1" : "0");
        }
        public void SetAttrValue(string name, DateTime value)
        {
            // Milliseconds are dropped; DateTime.TryParse in ToDateTime reads this format back.
            SetAttrValue(name, value.ToString("yyyy-MM-dd HH:mm:ss"));
        }
    }
}
