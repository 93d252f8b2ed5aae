/*
 * Creates the save file under the app's persistent data path with default values on first run, and
 * leaves an existing file as it is. Awake runs before any Start in the same scene, so
 * GameSetup.Start can read the file when both load together. Defaults are volume flags 1, a score
 * of 0 for each mode, and tutorial counters of 3.
 */
using UnityEngine;
using System.IO;



public class GameDateXML : MonoBehaviour 
{
	string xmlFileName;

	void Awake()
	{
		//	获取XML存储地址
		xmlFileName = Application.persistentDataPath + "/" + "GameDateXML" + ".xml";
		print(Application.persistentDataPath);

		//	检测是否第一次创建（FirstSave（）)
		FirstSave();
	}

	//	第一次创建XML
	void FirstSave()
	{
		// The defaults are written only when the file is missing, so stored scores and settings
		// carry over between launches.
		if(!File.Exists(xmlFileName))
		{
			//	生成存储文件
			XMLHelper.CreateXmlDocument(xmlFileName, "GameDate", "1.0", "utf-8");
			{
				//		下一级

				XMLHelper.CreateOrUpdateXmlNodeByXPath(xmlFileName, "/GameDate", "music", "");
				//		对应的属性
				XMLHelper.CreateOrUpdateXmlNodeByXPath(xmlFileName, "/GameDate/music", "volume", "1"); // 音乐大小

				//		下一级
				XMLHelper.CreateOrUpdateXmlNodeByXPath(xmlFileName, "/GameDate", "audio", "");
				//		对应的属性
				XMLHelper.CreateOrUpdateXmlNodeByXPath(xmlFileName, "/GameDate/audio", "volume", "1"); // 音效大小

				//		下一级
				XMLHelper.CreateOrUpdateXmlNodeByXPath(xmlFileName, "/GameDate", "mode1", "");
				//		对应的属性
				XMLHelper.CreateOrUpdateXmlNodeByXPath(xmlFileName, "/GameDate/mode1", "score", "0"); // mode1分数

				//		下一级
				XMLHelper.CreateOrUpdateXmlNodeByXPath(xmlFileName, "/GameDate", "mode2", "");
				//		对应的属性
				XMLHelper.CreateOrUpdateXmlNodeByXPath(xmlFileName, "/GameDate/mode2", "score", "0");//mode2分数

				//		下一级
				XMLHelper.CreateOrUpdateXmlNodeByXPath(xmlFileName, "/GameDate", "mode3", "");
				//		对应的属性
				XMLHelper.CreateOrUpdateXmlNodeByXPath(xmlFileName, "/GameDate/mode3", "score", "0");//mode3分数

				//下一级
				XMLHelper.CreateOrUpdateXmlNodeByXPath(xmlFileName, "/GameDate", "teaching", "");

				// num01 to num03 count the remaining showings of each mode's own tip panel, and
				// num04 counts the common one. GameSetup lowers them by one each time it shows a
				// panel.
				XMLHelper.CreateOrUpdateXmlNodeByXPath(xmlFileName, "/GameDate/teaching", "num01", "3");

				XMLHelper.CreateOrUpdateXmlNodeByXPath(xmlFileName, "/GameDate/teaching", "num02", "3");

				XMLHelper.CreateOrUpdateXmlNodeByXPath(xmlFileName, "/GameDate/teaching", "num03", "3");

				XMLHelper.CreateOrUpdateXmlNodeByXPath(xmlFileName, "/GameDate/teaching", "num04", "3");
			}	
		}
	}

}
