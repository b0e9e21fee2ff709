/*
 * Stores the list of save files as one XML string in PlayerPrefs and exposes the first entry as
 * SaveFile.current and Manager.currentSaveFile.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Text;
using System.Xml;
using System.Xml.Serialization;
using System;
using System.IO;

public class SaveLoad {	
	
	public static List<SaveFile> savedGames = new List<SaveFile>();
	
	public static void Load() {
		
		// Once a save is current, later calls do nothing, so a second loader cannot replace the
		// live data.
		if (SaveFile.current != null) { return; }
		
		string input = PlayerPrefs.GetString("saveData",string.Empty);
		
		if (input != string.Empty) {
			
			
			try {
				XmlSerializer xml = new XmlSerializer (typeof(List<SaveFile>));
				StringReader sr = new StringReader (input);
				savedGames = xml.Deserialize (sr) as List<SaveFile>;
				// Only the first saved game is used; an empty list throws here and falls into the
				// catch.
				SaveFile.current = savedGames[0];
				sr.Close();
				
			} catch (Exception) {
				
				// Unreadable data is replaced by a fresh save added to savedGames, and the next
				// Save writes it over the old string.
				SaveFile.current = new SaveFile();
				savedGames.Add(SaveFile.current);
			} 
		} else {
			SaveFile.current = new SaveFile();
			savedGames.Add(SaveFile.current);	
		}
		
		Manager.Instance.currentSaveFile = SaveFile.current;
		
	}
	
	public static void Save() {
		
		XmlSerializer xml = new XmlSerializer(typeof(List<SaveFile>));
		using (StringWriter textWriter = new StringWriter()) {
			using(XmlWriter xmlWriter = XmlWriter.Create(textWriter, new XmlWriterSettings { Indent = false})) { 
				
				xml.Serialize(xmlWriter,savedGames);
				string stream = textWriter.ToString();
				PlayerPrefs.SetString("saveData",stream);
			}
		}
		
		
	}
	
}
