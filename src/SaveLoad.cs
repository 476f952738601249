using System;
using System.Collections.Generic;
using UnityEngine;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;



	/// <summary>
	/// Static save state written with BinaryFormatter to files under
	/// Application.persistentDataPath.
	/// </summary>
	public static class SaveLoad {
		public static Gamestate savedGame = new Gamestate();
		public static SignConfig savedSigns = new SignConfig();
		public static SignConfigArc savedSignsArc = new SignConfigArc();

		/// <summary>
		/// Restricts deserialization to the save types and List&lt;int&gt;; any other type aborts
		/// the load.
		/// </summary>
		sealed class SaveBinder : SerializationBinder {
			public override Type BindToType(string assemblyName, string typeName) {
				if (typeName == typeof(Gamestate).FullName) return typeof(Gamestate);
				if (typeName == typeof(SignConfig).FullName) return typeof(SignConfig);
				if (typeName == typeof(SignConfigArc).FullName) return typeof(SignConfigArc);
				if (typeName == typeof(List<int>).FullName) return typeof(List<int>);
				throw new SerializationException("Unexpected type in save file: " + typeName);
			}
		}

		/// <summary>
		/// Writes completion and level layout together, so callers such as the reset slider persist
		/// both.
		/// </summary>
		public static void Save(){
			BinaryFormatter bf = new BinaryFormatter();
			//Application.persistentDataPath is a string, so if you wanted you can put that into debug.log if you want to know where save games are located
			FileStream file = File.Create (Application.persistentDataPath + "/gamedata.sav"); //you can call it anything you want
			bf.Serialize(file,savedGame);
			file.Close();

			BinaryFormatter bf2 = new BinaryFormatter();
			//Application.persistentDataPath is a string, so if you wanted you can put that into debug.log if you want to know where save games are located
			FileStream file2 = File.Create (Application.persistentDataPath + "/signdata.sav"); //you can call it anything you want
			bf2.Serialize(file2,savedSigns);
			file2.Close();
		}
		
		/// <summary>
		/// Missing files leave the defaults in place.
		/// </summary>
		public static void Load(){
			if(File.Exists(Application.persistentDataPath + "/gamedata.sav")) {
				BinaryFormatter bf = new BinaryFormatter();
				bf.Binder = new SaveBinder();
				FileStream file = File.Open (Application.persistentDataPath + "/gamedata.sav", FileMode.Open);
				// A corrupt file, or one holding a type the binder refuses, leaves the defaults in
				// place, and the stream is closed either way.
				try {
					savedGame = (Gamestate)bf.Deserialize(file);
				}
				catch (System.ArgumentException){
			
				}
				catch (SerializationException){
				}
				finally {
					file.Close();
				}
			}

			if(File.Exists(Application.persistentDataPath + "/signdata.sav")) {
				BinaryFormatter bf2 = new BinaryFormatter();
				bf2.Binder = new SaveBinder();
				FileStream file2 = File.Open (Application.persistentDataPath + "/signdata.sav", FileMode.Open);
				try {
					savedSigns = (SignConfig)bf2.Deserialize(file2);
				}
				catch (System.ArgumentException){

				}
				catch (SerializationException){
				}
				finally {
					file2.Close();
				}
			}
		}

		/// <summary>
		/// Arcade state has its own file, saved and loaded apart from Save and Load.
		/// </summary>
		public static void SaveArc() {
			BinaryFormatter bf = new BinaryFormatter();
			//Application.persistentDataPath is a string, so if you wanted you can put that into debug.log if you want to know where save games are located
			FileStream file = File.Create (Application.persistentDataPath + "/signdataarc.sav"); //you can call it anything you want
			bf.Serialize(file,savedSignsArc);
			file.Close();
		}
		
		public static void LoadArc() {
			if(File.Exists(Application.persistentDataPath + "/signdataarc.sav")) {
				BinaryFormatter bf = new BinaryFormatter();
				bf.Binder = new SaveBinder();
				FileStream file = File.Open (Application.persistentDataPath + "/signdataarc.sav", FileMode.Open);
				try {
					savedSignsArc = (SignConfigArc)bf.Deserialize(file);
				}
				catch (System.ArgumentException){
				}
				catch (SerializationException){
				}
				finally {
					file.Close();
				}
			}
		}
	}
