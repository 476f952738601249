/*
 * Serializable snapshot of an arcade run for one pack: sign types and positions, score, multiplier
 * and its timer, and per-sign arrays. setState stores the caller's array references, so later
 * changes to those arrays show up here. clear only resets pack to -1, which makes checkState fail
 * for any pack other than -1.
 */
using System;
using UnityEngine;

[Serializable]
public class SignConfigArc {
	

	
	public int pack = -1;
	public int[] signstype;
	public float[] signsx;
	public float[] signsy;
	public int score;
	public int multi;
	public float multitime;
	public int[] reserve;
	public bool[] drew;
	public bool[] waiting;
	public int[] fadetime;
	public int spawncount;
	
	public void setState(int packp, int[] signsptype, float[] signspx, float[] signspy, int scorep, int multip, float multitimep, int[] reservep, bool[] drewp, bool[] waitingp, int[] fadetimep, int spawncountp){
		pack =  packp;
		signstype = signsptype;
		signsx = signspx;
		signsy = signspy;
		score = scorep;
		multi = multip;
		multitime = multitimep;
		reserve = reservep;
		drew = drewp;
		waiting = waitingp;
		fadetime = fadetimep;
		spawncount = spawncountp;
	}
	
	public bool checkState(int packp) {
		return (packp == pack);
	}
	
	public float[] getSignsx(){
		return signsx;
	}
	
	public float[] getSignsy(){
		return signsy;
	}
	
	public void clear(){
		pack = -1;
	}
	
}
