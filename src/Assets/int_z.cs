/*
 * Holds an int as two copies, encoded in different ways with random keys, so that tampering shows
 * up as a mismatch. Set re-encodes with fresh keys, Get decodes one copy, and Validate compares
 * both. Load and the operators reset the value and raise H_Core.WasHack when the copies disagree.
 */
using UnityEngine;
using System.IO;

public class int_z  {
	public string SaveName;
	
	/// <summary>
	/// Slots 0–3 are the four encodings, slots 4 and 5 select the two in use, and slots 6 and 7 are
	/// keys in 100..998.
	/// </summary>
	public int[] Zerg=new int[8];
	
	public int_z(int StartValue,string Savename=""){
		SaveName=Savename;
		Set(StartValue);
	}

	/// <summary>
	/// Writes the raw encoded slots; Load must read them back in this same order.
	/// </summary>
	public void Save(StreamWriter sav){
		sav.WriteLine(Zerg[0]);
		sav.WriteLine(Zerg[1]);
		sav.WriteLine(Zerg[2]);
		sav.WriteLine(Zerg[3]);
		sav.WriteLine(Zerg[4]);
		sav.WriteLine(Zerg[5]);
		sav.WriteLine(Zerg[6]);
		sav.WriteLine(Zerg[7]);
	}
	public void Load(StreamReader sav){
		Zerg[0]=int.Parse(sav.ReadLine());
		Zerg[1]=int.Parse(sav.ReadLine());
		Zerg[2]=int.Parse(sav.ReadLine());
		Zerg[3]=int.Parse(sav.ReadLine());
		Zerg[4]=int.Parse(sav.ReadLine());
		Zerg[5]=int.Parse(sav.ReadLine());
		Zerg[6]=int.Parse(sav.ReadLine());
		Zerg[7]=int.Parse(sav.ReadLine());
		// A failed check replaces the loaded value with 0.
		if(!Validate()){
			recreateArr();
			Set(0);
			H_Core.WasHack=true;
		}
	}

	/// <summary>
	/// If both selectors are equal, they fall back to 0 and 2, so two distinct slots always hold
	/// the value. For value 5 with key Zerg[7]=300, slot 2 holds ((-5-7)*3+2)*5-300)*2 = -940.
	/// </summary>
	public void Set(int value){
		Zerg[4]=Random.Range(0,4);
		Zerg[5]=Random.Range(0,4);
		if(Zerg[4]==Zerg[5]){
			Zerg[4]=0;Zerg[5]=2;
		}
		Zerg[6]=Random.Range(100,999);
		Zerg[7]=Random.Range(100,999);
		if(Zerg[6]==Zerg[7]){
			Zerg[7]=777;Zerg[6]=333;
		}
		
		if(Zerg[4]==0){Zerg[Zerg[4]]=value^Zerg[6];}
		else if(Zerg[4]==1){Zerg[Zerg[4]]=(-value)^Zerg[7];}
		else if(Zerg[4]==2){Zerg[Zerg[4]]=((((-(value)-7)*3+2)*5-Zerg[7])*2);}
		else if(Zerg[4]==3){Zerg[Zerg[4]]=(-value)^Zerg[6];}
		
		if(Zerg[5]==0){Zerg[Zerg[5]]=value^Zerg[6];}
		else if(Zerg[5]==1){Zerg[Zerg[5]]=(-value)^Zerg[7];}
		else if(Zerg[5]==2){Zerg[Zerg[5]]=((((-(value)-7)*3+2)*5-Zerg[7])*2);}
		else if(Zerg[5]==3){Zerg[Zerg[5]]=(-value)^Zerg[6];}
	}

	/// <summary>
	/// Only the twelve ordered pairs of distinct selectors can pass; any other combination returns
	/// false.
	/// </summary>
	public bool Validate(){
		if(Zerg[4]==0 && Zerg[5]==1){
			return ((Zerg[6]^Zerg[0])==-(Zerg[7]^Zerg[1]));
		}else if(Zerg[4]==0 && Zerg[5]==2){
			return(Zerg[6]^Zerg[0])==-((((Zerg[2]/2+Zerg[7])/5-2)/3)+7);
		}else if(Zerg[4]==0 && Zerg[5]==3){
			return (Zerg[6]^Zerg[0])==-(Zerg[6]^Zerg[3]);

		}else if(Zerg[4]==1 && Zerg[5]==0){
			return -(Zerg[7]^Zerg[1])==(Zerg[6]^Zerg[0]);
		}else if(Zerg[4]==1 && Zerg[5]==2){
			return -(Zerg[7]^Zerg[1])==-((((Zerg[2]/2+Zerg[7])/5-2)/3)+7);
		}else if(Zerg[4]==1 && Zerg[5]==3){
			return -(Zerg[7]^Zerg[1])==-(Zerg[6]^Zerg[3]);

		}else if(Zerg[4]==2 && Zerg[5]==0){
			return-((((Zerg[2]/2+Zerg[7])/5-2)/3)+7)==(Zerg[6]^Zerg[0]);
		}else if(Zerg[4]==2 && Zerg[5]==1){
			return-((((Zerg[2]/2+Zerg[7])/5-2)/3)+7)==-(Zerg[7]^Zerg[1]);
		}else if(Zerg[4]==2 && Zerg[5]==3){
			return-((((Zerg[2]/2+Zerg[7])/5-2)/3)+7)==-(Zerg[6]^Zerg[3]);

		}else if(Zerg[4]==3 && Zerg[5]==0){
			return-(Zerg[6]^Zerg[3])==(Zerg[6]^Zerg[0]);
		}else if(Zerg[4]==3 && Zerg[5]==1){
			return-(Zerg[6]^Zerg[3])==-(Zerg[7]^Zerg[1]);
		}else if(Zerg[4]==3 && Zerg[5]==2){
			return-(Zerg[6]^Zerg[3])==-((((Zerg[2]/2+Zerg[7])/5-2)/3)+7);
		}
		
		return false;
	}

	/// <summary>
	/// The slot 2 decoding reverses Set's steps exactly. For example, -940 gives -940/2+300=-170,
	/// then /5-2=-36, /3+7=-5, and negating gives 5. Any selector other than 0–2 decodes slot 3.
	/// </summary>
	public int Get(){
		if(Zerg[4]==0){return Zerg[6]^Zerg[0];
		}else if(Zerg[4]==1){return -(Zerg[7]^Zerg[1]);
		}else if(Zerg[4]==2){return -(((Zerg[2]/2+Zerg[7])/5-2)/3+7);
		}else return -(Zerg[6]^Zerg[3]);
	}

	/// <summary>
	/// Replaces the array instance while keeping all eight values.
	/// </summary>
	public void recreateArr(){
		int z0=Zerg[0];
		int z1=Zerg[1];
		int z2=Zerg[2];
		int z3=Zerg[3];
		int z4=Zerg[4];
		int z5=Zerg[5];
		int z6=Zerg[6];
		int z7=Zerg[7];
		Zerg=new int[8];
		Zerg[0]=z0;
		Zerg[1]=z1;
		Zerg[2]=z2;
		Zerg[3]=z3;
		Zerg[4]=z4;
		Zerg[5]=z5;
		Zerg[6]=z6;
		Zerg[7]=z7;
	}

	/// <summary>
	/// These operators modify and return the left operand itself, so a+b changes a. On a failed
	/// check, a takes the right-hand value, or its negation for minus, and drops its old value.
	/// </summary>
	public static int_z operator +(int_z a, int_z value)
	{
		if(!a.Validate() || !value.Validate()){
			a.recreateArr();
			a.Set(value.Get());
			H_Core.WasHack=true;
		}else{
			a.Set(a.Get()+value.Get());
		}

		return a;
	}
	
	public static int_z operator -(int_z a, int_z value)
	{
		if(!a.Validate() || !value.Validate()){
			a.recreateArr();
			a.Set(-value.Get());
			H_Core.WasHack=true;
		}else{
			a.Set(a.Get()-value.Get());
		}
		
		return a;
	}

		public static int_z operator +(int_z a, int value)
	{
		if(!a.Validate()){
			a.recreateArr();
			a.Set(value);
			H_Core.WasHack=true;
		}else{
			a.Set(a.Get()+value);
		}
		
		return a;
	}
	
	public static int_z operator -(int_z a, int value)
	{
		if(!a.Validate()){
			a.recreateArr();
			a.Set(-value);
			H_Core.WasHack=true;
		}else{
			a.Set(a.Get()-value);
		}
		
		return a;
	}

	/// <summary>
	/// Goes through the int overload of +, so it also modifies a in place.
	/// </summary>
	public static int_z operator ++(int_z a)
	{
		return a + 1;
	}
}
