/*
 * Shows a waving flag. The texture offset picks one cell of an 8-column sheet by flag index, and
 * each Update turns the flag by its position and steps through a 38-mesh loop every 0.04 seconds.
 * Awake takes the index from Events when it exists and starts the loop at a random frame.
 */
using UnityEngine;

public class H_Flag : MonoBehaviour
{
	int frm; 
	float frmcnt;	
	public Mesh[] Anim = new Mesh[38];	
	public int FlagIndex;
	public bool AutoSet = true;
	
	public void SetFlag(int index)
	{
		FlagIndex = index;
		// Index 10 gives column 10%8 = 2, so x = 0.252, and row 10/8 = 1, so y = -1.753; Awake
		// uses the same formula.
		GetComponent<Renderer>().material.SetTextureOffset("_MainTex", new Vector2(index%8*0.125f + 0.002f, -1.503f - (index/8)*0.25f));			
	}
	
	void  Awake()
	{
		if(AutoSet)
		{
			if(Events.Singletone != null) FlagIndex = Events.InTownFortFraction; else FlagIndex = 0;
		}
				
		GetComponent<Renderer>().material.SetTextureOffset("_MainTex", new Vector2(FlagIndex%8*0.125f + 0.002f, -1.503f - (FlagIndex/8)*0.25f));			
		frm = Random.Range(0,  32);
	}
	
	void  Update()
	{
		float coord;
		if(NewGlobalMap.MapShowed)
		{
			// The Z angle follows world position, scaled while the global map is shown and offset
			// otherwise.
			coord = transform.position.x * NewGlobalMap.SCALE_COORD + transform.position.z * NewGlobalMap.SCALE_COORD;
		}else{
			coord = transform.position.x + NewGlobalMap.OFFSET.x +(transform.position.z + NewGlobalMap.OFFSET.z);
		}
		transform.rotation = Quaternion.Euler(-90f, 90f, coord);
		
			
		frmcnt += Time.deltaTime;
		if(frmcnt > 0.04f)
		{			
			frmcnt -= 0.04f;
			// The second subtraction trims the backlog from a long frame, yet at most one mesh
			// step happens per Update: a delta of 0.1 leaves 0.02.
			if(frmcnt > 0.04f) frmcnt -= 0.04f;
			frm++;
			// Wraps at 38 whatever Anim's length is, so Anim needs at least 38 entries.
			if(frm == 38) frm = 0;
			GetComponent<MeshFilter>().mesh = Anim[frm];
		}		
		
	}
}
