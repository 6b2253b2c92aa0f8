/*
 * Saves a byte array to PlayerPrefs as XML text spread across numbered string keys, loads it back,
 * and converts bytes to and from hex text.
 */
using UnityEngine;
using System.Linq;
using System.Xml.Linq;
using System.Collections.Generic;
using System;

public class SaveAndLoadByteArray : MonoBehaviour {

  byte[] myByteArray;
  
  /// <summary>
  /// Each byte becomes an item element, and the text is collapsed to one line. A newline is
  /// inserted every 200000 characters and the text is split there; the pieces go to key0, key1 and
  /// so on, with their count under key + "size". A 450000-character string gets two breaks and
  /// becomes three pieces.
  /// </summary>
  public void SaveByte (byte[] byteArray, string key)
  {
    List<string> dataList = new List<string>();
    XDocument xml = new XDocument(new XElement("root", from x in byteArray select new XElement("item", x)));
    string re = AllStringToOneLine(xml.ToString());

    int X = 200000;
    int z = re.Length / X;

    for (int i = 1; i <= z; i++) {
      int index = X * i;
      re = re.Insert(index, "\n");
    }

    dataList = re.Split(new string[] { "\n" }, System.StringSplitOptions.None).ToList();
    for (int i = 0; i <= dataList.ToArray().Length - 1; i++) {
      PlayerPrefs.SetString(key + i, dataList[i]);
    }

    PlayerPrefs.SetInt(key + "size", dataList.ToArray().Length);
    Debug.Log("Saved something, byte array lenght: " + byteArray.Length + ", key+size: " + key + "size = " + dataList.ToArray().Length);
  }

  /// <summary>
  /// Joins the pieces in order, from key0 up to the stored count, then reads each item element back
  /// as a byte.
  /// </summary>
  public byte[] LoadBytes(string key)
  {
    byte[] bytes;
    string GetKey = string.Empty;
    int sizeKey = PlayerPrefs.GetInt(key + "size");
    for (int i = 0; i <= sizeKey - 1; i++) {
      GetKey += PlayerPrefs.GetString(key + i);
    }

    XDocument xml = XDocument.Parse(GetKey);
    int[] second = xml.Descendants("item").Select(x => (int)x).ToArray();
    bytes = second.Select(x => (byte)x).ToArray();

    Debug.Log("Loaded");
    return bytes;
  }

  string AllStringToOneLine(string word)
  {
    string replaceNewlinesWith = " ";
    System.Text.RegularExpressions.Regex expr = new System.Text.RegularExpressions.Regex(@"\s+");
    return word = expr.Replace(word, replaceNewlinesWith);
  }

  /// <summary>
  /// BitConverter gives text such as "A1-FF", and removing the dashes leaves "A1FF".
  /// </summary>
  public string ByteArrayToHex(byte[] ba)
  {
    string hex = BitConverter.ToString(ba);
    return hex.Replace("-", string.Empty);
  }
  /// <summary>
  /// Every two hex characters become one byte, so "A1FF" gives {0xA1, 0xFF}; the input is read two
  /// characters at a time.
  /// </summary>
  public byte[] StringToByteArray(string hex)
  {
    int NumberChars = hex.Length;
    byte[] bytes = new byte[NumberChars / 2];
    for (int i = 0; i < NumberChars; i += 2)
    {
      bytes[i / 2] = Convert.ToByte(hex.Substring(i, 2), 16);
    }
    return bytes;
  }
}
