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
    string oneLine = AllStringToOneLine(xml.ToString());

    int chunkLength = 200000;
    int breakCount = oneLine.Length / chunkLength;

    for (int i = 1; i <= breakCount; i++) {
      int index = chunkLength * i;
      oneLine = oneLine.Insert(index, "\n");
    }

    dataList = oneLine.Split(new string[] { "\n" }, System.StringSplitOptions.None).ToList();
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
    string xmlText = string.Empty;
    int pieceCount = PlayerPrefs.GetInt(key + "size");
    for (int i = 0; i <= pieceCount - 1; i++) {
      xmlText += PlayerPrefs.GetString(key + i);
    }

    XDocument xml = XDocument.Parse(xmlText);
    int[] values = xml.Descendants("item").Select(x => (int)x).ToArray();
    bytes = values.Select(x => (byte)x).ToArray();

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
