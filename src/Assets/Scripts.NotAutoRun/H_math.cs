/*
 * Static math helpers: a 360-entry sine table for integer-degree lookups, clamping, squared
 * distances, 2D rotation, angle wrapping and frame-rate-scaled easing toward a target. The table
 * is filled only in Awake, so the table-based functions return 0 until an instance of this
 * component has woken. The Flow and Fade families differ in their timing: Flow uses
 * Time.deltaTime, FlowTF and FadeTF use H_Core.TF, and FlowNoTimeFactor applies the raw weighted
 * average once. The angular variants wrap the angles first, so that plain Flow takes the shorter
 * way around the circle.
 */
using System;
using UnityEngine;

public class H_math : MonoBehaviour
{
	/// <summary>
	/// Entry i holds sin(i degrees). Cosine reads the entry 90 degrees ahead.
	/// </summary>
	private static float[] sincostable=new float[360];
	
	public static float PI2 = 6.2831855F;
	public static float PI = 3.1415926535F;
	public static float PI05 = 1.5707963267F;
	public const float GradToRad = 0.017453292F, RadToGrad = 57.29578F;

    public static Quaternion ZeroAngle= Quaternion.Euler(0,0,0);
    
	/// <summary>
	/// Returns screen coordinates normalised to the screen size and shifted so that the centre is
	/// 0. On-screen points fall in -0.5..0.5; for example, pixel (960,540) on a 1920x1080 screen
	/// gives (0,0). z keeps the camera depth.
	/// </summary>
	public static Vector3 WorldToScreenPos(Vector3 coord)
	{
		Vector3 coordScreen;
		

			coordScreen = H_camera.CurCamera.GetComponent<Camera>().WorldToScreenPoint(coord);
		coordScreen.x /= Screen.width;
		coordScreen.y /= Screen.height;
		
		coordScreen.x -= 0.5F;
		coordScreen.y -= 0.5F;
		return coordScreen;
	}
	
	/// <summary>
	/// Returns true if item equals any entry. With no entries it returns false.
	/// </summary>
	public static Boolean In(int item,params int[] items)
	{
		foreach(int _item in items)
		{
			if(item==_item)return true;
		}
		return false;
	}
	
	/// <summary>
	/// Atan2 of (x difference, y difference) measures the angle from the +y axis toward +x, for the
	/// vector from "to" to "from". The result lies in -PI..PI.
	/// </summary>
	public static float GetAngle2D(float fromx, float fromy, float tox, float toy)
	{
		float corner;
		
		corner = Mathf.Atan2(fromx - tox, fromy - toy);
		
		return (corner);
	}
	
	public static void Limit(ref float Value, float min, float max)
	{
		
		// min is tested first, so if min > max a low value ends at min.
		if (Value < min)
		{
			Value = min;
		}
		else if (Value > max)
		{
			Value = max;
		}
		
	}
	
	public static float RADsin( float corner )
	{
		
		float corner_360;
		int id;
		
		// Converts to degrees and truncates toward zero. For example, -0.1 rad gives -5.73, then
		// -5, then 355 after the wrap. Precision is one whole degree.
		corner_360 = (corner / 3.1415927F)*180;
		id = (int)corner_360;
		
		id %= 360;
		if(id<0)
		id+=360;
		return sincostable[id];
	}
	
	public static float RADcos( float corner )
	{
		float corner_360;
		int id;
		
		corner_360 = (corner / 3.1415927F)*180+90;
		id = (int)corner_360;
		id %= 360;
		if(id<0)
		id+=360;
		
		return sincostable[id];
	}
	public static float GRADsin( float corner )
	{
		
	
		int id;
		
		id = (int)corner;
		
		id %= 360;
		if(id<0)
		id+=360;
		return sincostable[id];
	}
	
	public static float GRADcos( float corner )
	{
		int id;
		
		id = (int)(corner+90);
		
		id %= 360;
		if(id<0)
		id+=360;
		
		return sincostable[id];
	}
	
	public static float FindDistance3D(Vector3 p1, Vector3 p2)
	{
		return Vector3.Distance (p1, p2);
	}

    public static float FindDistance2D(Vector2 p1, Vector2 p2)
    {
        return Vector2.Distance(p1, p2);
    }

    /// <summary>
    /// Returns the squared distance, with no square root. For example, (0,0,0) to (3,4,0) gives 25,
    /// not 5, so compare it with squared thresholds.
    /// </summary>
    public static float FindDistance3D_opt(Vector3 p1, Vector3 p2)
    {
        float dist = p2.x - p1.x;
        dist *= dist;
        float temp = p2.y - p1.y;
        temp *= temp;

        dist += temp;

        temp = p2.z - p1.z;
        temp *= temp;

        dist += temp;

        return dist;
    }

    public static float FindDistance2D_opt(Vector2 p1, Vector2 p2)
    {
        float dist = p2.x - p1.x;
        dist *= dist;
        float temp = p2.y - p1.y;
        temp *= temp;

        return dist + temp;

    }

    /// <summary>
    /// Same rotation as RotPointInLocalSpace, but with sine and cosine taken from the one-degree
    /// table.
    /// </summary>
    public static void RotPointInLocalSpace_optSinCos(ref float localX, ref float localY, float rot)
    {
        float sinRot = H_math.RADsin(rot);
        float cosRot = H_math.RADcos(rot);

        float tempX = localX;
        float tempY = localY;
        // Rotates by -rot. For example, rot = PI/2 turns (1,0) into (0,-1).
        localX = tempX * cosRot + tempY * sinRot;
        localY = tempY * cosRot - tempX * sinRot;
    }
    public static void RotPointInLocalSpace(ref float localX, ref float localY, float rot)
    {
        float sinRot = Mathf.Sin(rot);
        float cosRot = Mathf.Cos(rot);

        float tempX = localX;
        float tempY = localY;
        // apply transform
        localX = tempX * cosRot + tempY * sinRot;
        localY = tempY * cosRot - tempX * sinRot;
    }

    public static void AngularFlow_RAD(ref float who,float to, int mul,int div)
    {
        // After these loops to >= PI2 and who <= PI2, and who is raised until to - who lies in
        // (-PI, PI]. For example, who = 0.1 and to = 6.2 become who ≈ 12.67 and to ≈ 12.48, a
        // small step backwards instead of nearly a full turn. who may be left outside 0..PI2.
        while (to < PI2)
            to += PI2;

        while (who > PI2)
            who -= PI2;

        while (to - who > PI)
            who += PI2;

        Flow(ref who, to, mul,div);
    }
    public static void AngularFlow_GRAD(ref float who, float to, int mul, int div)
    {
        // Degree version of the same wrap, with 360 and 180.
        while (to < 360)
            to += 360 ;

        while (who > 360)
            who -= 360;

        while (to - who > 180)
            who += 360;

        Flow(ref who, to, mul, div);
    }

    public static void AngularFlow_GRAD_TF(ref float who, float to, int mul, int div)
    {
        while (to < 360)
            to += 360;

        while (who > 360)
            who -= 360;

        while (to - who > 180)
            who += 360;

        FlowTF(ref who, to, mul, div);
    }

    /// <summary>
    /// Returns the signed step that should be applied, without changing who. Both angles are
    /// wrapped into [0, PI2), and the one of the three candidate differences that is shorter than a
    /// half-turn gives the direction. If the remaining gap is within one step the result is 0, and
    /// an exact half-turn matches no branch and also gives 0.
    /// </summary>
    public static float AngularInterpol_RAD_noTimeFactor(float who, float to, float noTimeFactor)
    {
        float step = 0;
        while (who < 0f)
        {
            who += PI2;
        }
        while (who >= PI2)
        {
            who -= PI2;
        }
        while (to < 0f)
        {
            to += PI2;
        }
        while (to >= PI2)
        {
            to -= PI2;
        }

        float whyString1 = to - who;
        float whyString2 = to + PI2 - who;
        float whyString3 = to - PI2 - who;

        if (Mathf.Abs(whyString1) < PI)
        {
            if (whyString1 < 0f)
            {
                if (whyString1 + noTimeFactor < 0f)
                {
                    step = -noTimeFactor;
                }
                else step = 0;
            }
            else
            {
                if (whyString1 - noTimeFactor > 0f)
                {
                    step = noTimeFactor;
                }
                else step = 0;

            }
        }
        else if (Mathf.Abs(whyString2) < PI)
        {
            if (whyString2 < 0f)
            {
                if (whyString2 + noTimeFactor < 0f)
                {
                    step = -noTimeFactor;
                }
                else step = 0;
            }
            else
            {
                if (whyString2 - noTimeFactor > 0f)
                {
                    step = noTimeFactor;
                }
                else step = 0;
            }
        }
        else if (Mathf.Abs(whyString3) < PI)
        {
            if (whyString3 < 0f)
            {
                if (whyString3 + noTimeFactor < 0f)
                {
                    step = -noTimeFactor;
                }
                else step = 0;
            }
            else
            {
                if (whyString3 - noTimeFactor > 0f)
                {
                    step = noTimeFactor;
                }
                else step = 0;
            }
        }

        return step;
    }

    public static void AngularInterpol_RAD(ref float who, float to, float stepAutoTF)
    {
        // The step is scaled per second by deltaTime.
        stepAutoTF *= Time.deltaTime;

        float step = 0;
        while (who < 0f)
        {
            who += PI2;
        }
        while (who >= PI2)
        {
            who -= PI2;
        }
        while (to < 0f)
        {
            to += PI2;
        }
        while (to >= PI2)
        {
            to -= PI2;
        }

        float whyString1 = to - who;
        float whyString2 = to + PI2 - who;
        float whyString3 = to - PI2 - who;

        if (Mathf.Abs(whyString1) < PI)
        {
            if (whyString1 < 0f)
            {
                if (whyString1 + stepAutoTF < 0f)
                {
                    step = -stepAutoTF;
                }
                else step = 0;
            }
            else
            {
                if (whyString1 - stepAutoTF > 0f)
                {
                    step = stepAutoTF;
                }
                else step = 0;
            }
        }
        else if (Mathf.Abs(whyString2) < PI)
        {
            if (whyString2 < 0f)
            {
                if (whyString2 + stepAutoTF < 0f)
                {
                    step = -stepAutoTF;
                }
                else step = 0;
            }
            else
            {
                if (whyString2 - stepAutoTF > 0f)
                {
                    step = stepAutoTF;
                }
                else step = 0;
            }
        }
        else if (Mathf.Abs(whyString3) < PI)
        {
            if (whyString3 < 0f)
            {
                if (whyString3 + stepAutoTF < 0f)
                {
                    step = -stepAutoTF;
                }
                else step = 0;
            }
            else
            {
                if (whyString3 - stepAutoTF > 0f)
                {
                    step = stepAutoTF;
                }
                else step = 0;
            }
        }

        // A zero step snaps who to the wrapped target. Otherwise who moves by one step, starting
        // from its wrapped value.
        if (step == 0)
        {
            who = to;
        }
        else
        {
            who += step;
        }
    }

    public static void Flow(ref float who, float to, int mul,int div, bool useUnscaledTime=false)
	{
        float delta = (useUnscaledTime) ? Time.unscaledDeltaTime : Time.deltaTime;

        // Moves who toward the weighted average (who*mul + to)/div, scaled by delta*10. With mul =
        // 4 and div = 5 the pull is (to - who)/5; for example, who = 0, to = 10 and delta = 0.02
        // give who = 0.4.
        who = who + ((who * mul + to) / div - who) * delta * 10;
	}
    public static void FlowTF(ref float who, float to, int mul, int div)
    {
        who = who + ((who * mul + to) / div - who) * H_Core.TF * 10;
    }

    public static void Flow(ref Vector3 who, Vector3 to, int mul, int div)
	{
		// Vector forms apply the same formula per component and always use scaled deltaTime.
		float _td=Time.deltaTime*10;
		who.x=who.x+((who.x*mul+to.x)/div-who.x)*_td;
		who.y=who.y+((who.y*mul+to.y)/div-who.y)*_td;
		who.z=who.z+((who.z*mul+to.z)/div-who.z)*_td;
	}
    public static void Flow(ref Vector2 who, Vector2 to, int mul, int div)
    {
        float _td = Time.deltaTime * 10;
        who.x = who.x + ((who.x * mul + to.x) / div - who.x) * _td;
        who.y = who.y + ((who.y * mul + to.y) / div - who.y) * _td;
    }
    
    public static void FlowNoTimeFactor(ref float who, float to, int mul, int div)
    {
        // One full weighted-average step per call, independent of frame time.
        who = ((who * mul + to) / div);
    }
	
	public static void Fade(ref float who, float to, float StepAutoTF)
	{
		float _td=Time.deltaTime;
		
		// Moves at a constant StepAutoTF units per second and clamps at to, so it never
		// overshoots. Equal values are left unchanged.
		if(who<to)
		{
			who+=(StepAutoTF*_td);
			if(who>to)who=to;
		}
		else if(who>to)
		{
			who-=(StepAutoTF*_td);
			if(who<to)who=to;
		}
		
	}
    public static void FadeTF(ref float who, float to, float StepIndependTF)
    {
        float _td = H_Core.TF;

        if (who < to)
        {
            who += (StepIndependTF * _td);
            if (who > to) who = to;
        }
        else if (who > to)
        {
            who -= (StepIndependTF * _td);
            if (who < to) who = to;
        }
    }
    
	void Awake()
	{
		for(int i=0;i<360;i++)
		{
			// Fills the table in whole degrees, 0 to 359.
			sincostable[i]=Mathf.Sin(0.017453292f*i);
		}
	}
	
}
