/*
 * Records completed levels as integer keys in a serializable list, so a pack and level pair can be
 * marked, unmarked, queried or wiped.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Runtime.Serialization.Formatters.Binary;




	[Serializable]
	public class Gamestate {
		public List<int> completed = new List<int>();

		public Gamestate() {
		}
		
		public void setDone(int p, int i, bool c)
		{
			if(c){
				// Key is 1000*p+i, e.g. pack 2 level 5 gives 2005; adding twice stores two copies,
				// and one Remove then takes out only one.
				completed.Add(1000*p+i);
			}
			else{
				completed.Remove(1000*p+i);
			}
		}

		public bool getDone(int p, int i)
		{
			if (completed.Contains(1000*p+i)) {
				return true;
			}
			return false;
		}

		public void clear()
		{
			completed.Clear();
		}
		
	}
