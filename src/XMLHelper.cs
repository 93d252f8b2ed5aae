/*
 * Each call opens the XML file by path, reads or changes one node, and saves the whole document
 * back after a change. The read and update calls therefore need the file to exist and be well
 * formed.
 */
using System.Xml;

public class XMLHelper
{
	//创建XML文件：声明与空的根节点
	public static void CreateXmlDocument(string xmlFileName, string rootNodeName, string version, string encoding)
	{
		XmlDocument xmlDoc = new XmlDocument();

		xmlDoc.AppendChild(xmlDoc.CreateXmlDeclaration(version, encoding, null));

		xmlDoc.AppendChild(xmlDoc.CreateElement(rootNodeName));

		xmlDoc.Save(xmlFileName);
	}

	//取得xpath所指的节点，没有时为null
	public static XmlNode GetXmlNodeByXpath(string xmlFileName, string xpath)
	{
		XmlDocument xmlDoc = new XmlDocument();

		xmlDoc.Load(xmlFileName);

		return xmlDoc.SelectSingleNode(xpath);
	}

	//设置xpath所指节点下子节点的文字，没有该子节点时创建
	public static void CreateOrUpdateXmlNodeByXPath(string xmlFileName, string xpath, string xmlNodeName, string innerText)
	{
		XmlDocument xmlDoc = new XmlDocument();

		xmlDoc.Load(xmlFileName);

		XmlNode parentNode = xmlDoc.SelectSingleNode(xpath);

		// The indexer returns the first child element with that name. An xpath that matches
		// nothing leaves parentNode null and this line throws.
		XmlNode childNode = parentNode[xmlNodeName] ?? parentNode.AppendChild(xmlDoc.CreateElement(xmlNodeName));

		childNode.InnerText = innerText;

		xmlDoc.Save(xmlFileName);
	}
}
