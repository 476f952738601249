/*
 * Each add builds a Level from the three arrays and appends it; getlength counts them.
 */
using UnityEngine;
using System.Collections.Generic;

public class Pack {
	public List<Level> levels = new List<Level>();
	public Pack(){}
	public void add(Line[] lar, Circ[] car, Sign[] sar){
		Level newLvl = new Level(lar, car, sar);
		levels.Add(newLvl);
	}
	public int getlength(){
		return levels.Count;
	}
}
