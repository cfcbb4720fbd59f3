/*
 * Recomputes ship parameters and available skill points whenever this object is disabled, provided
 * ship and panel exist.
 */
using UnityEngine;

public class PredlogOnDisable : MonoBehaviour
{

    void Start()
    {

        
    }

    void OnDisable()
    {
        if (T_Core.MyShip != null && ConfigPanel.Singleton != null)
        {
            ConfigPanel.CalculateShipParametrs(false, true);
            ConfigPanel.Singleton.RefreshAvailableSkillPoint();
        }
    }
}
