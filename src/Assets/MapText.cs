/*
 * Shows a localized word as separate letters, also in edit mode. Start turns the whole object by
 * wholeWordRot and rotates letter i by LettersAngleMul*i about its own origin, with its glyphs
 * pushed out by CentreOffset, so a multiplier of 5 puts letter 3 at 15 degrees on an arc. OnEnable
 * puts one character on each letter and hides unused letters; characters beyond Letters.Length are
 * dropped.
 */
using UnityEngine;

[ExecuteInEditMode]
public class MapText : MonoBehaviour
{
    public string LocaCode;
    public Transform[] Letters;

    public float CentreOffset;
    public float LettersAngleMul;
    public float wholeWordRot;
    public float BoldOffset;

    public float CharSize = 0.016f;
    

	private void Start ()
    {
        transform.localRotation = Quaternion.Euler(0, 0, wholeWordRot);

	    for (int i = 0; i < Letters.Length; i++)
	    {
            Letters[i].localPosition = new Vector3(0, 0, 0);
            Letters[i].localRotation = Quaternion.Euler(0, 0, LettersAngleMul * i);


            TextMesh textMeshComponent = Letters[i].GetChild(0).GetComponent<TextMesh>();
            float charSize = CharSize;
            // Each letter has two TextMesh children with the same character and size; child 1 is
            // shifted by BoldOffset along x, so the two copies overlap slightly offset.
            Letters[i].GetChild(1).GetComponent<TextMesh>().characterSize = charSize;
            textMeshComponent.characterSize = charSize;

            Letters[i].GetChild(1).localPosition = new Vector3(BoldOffset, CentreOffset, 0);
            Letters[i].GetChild(0).localPosition = new Vector3(0, CentreOffset, 0);
	    }
        
	}

    void OnEnable()
    {
        string localizedText = H_Localization.GetTextLang(LocaCode);
        for (int i = 0; i < Letters.Length; i++)
        {
            if (i < localizedText.Length)
            {
                Letters[i].gameObject.SetActive(true);
                TextMesh textMeshComponent = Letters[i].GetChild(0).GetComponent<TextMesh>();
                string charValue = localizedText[i].ToString();
                Letters[i].GetChild(1).GetComponent<TextMesh>().text = charValue;
                textMeshComponent.text = charValue;
            }
            else
            {
                Letters[i].gameObject.SetActive(false);
            }
        }
    }
}
