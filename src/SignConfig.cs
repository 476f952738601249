/*
 * Serializable snapshot of sign positions for one pack and level; checkState tells whether it
 * matches, and clear resets both ids to -1 but keeps the arrays.
 */
using System;
using UnityEngine;

[Serializable]
public class SignConfig {


	public int pack = -1;
	public int level = -1;
	public float[] signsx;
	public float[] signsy;
	 
	public void setState(int packp, int levelp, float[] signspx, float[] signspy){
		pack =  packp;
		level = levelp;
		signsx = signspx;
		signsy = signspy;
	}

	public bool checkState(int packp, int levelp) {
		return (packp == pack && levelp == level);
	}

	public float[] getSignsx(){
		return signsx;
	}

	public float[] getSignsy(){
		return signsy;
	}

	public void clear(){
		pack = -1;
		level = -1;
	}

}
