/*
 * Names and labels the children of this object once at Start with consecutive numbers, counting up
 * from StartNumber.
 */
using UnityEngine;
using UnityEngine.UI;

public class NumberUpdate : MonoBehaviour {

    public int StartNumber;
    public string attachNumber;
	public string attachNumber2;
    void Start () {
        NameChildren();
	}
	
	void Update () {
	
	}

    /// <summary>
    /// Numbers up to 9 take the attachNumber prefix and later ones attachNumber2, and both get
    /// centred black size-18 text equal to the name; e.g. StartNumber 8 with three children gives
    /// attachNumber+8, attachNumber+9 and attachNumber2+10. When attachNumber2 is null, later
    /// children get the bare number as their name and their labels are left unchanged. StartNumber
    /// itself advances, ending one past the last child.
    /// </summary>
    private void NameChildren() 
    {
        int childCount = transform.childCount;
		for (var y = 0; y < childCount; y++) 
		{
			if (StartNumber <= 9) 
			{
				transform.GetChild (y).name = attachNumber + StartNumber;
				transform.GetChild (y).GetComponentInChildren<Text> ().text = transform.GetChild (y).name;
				transform.GetChild (y).GetComponentInChildren<Text> ().alignment = TextAnchor.MiddleCenter;
				transform.GetChild (y).GetComponentInChildren<Text> ().fontSize = 18;
				transform.GetChild (y).GetComponentInChildren<Text> ().color = Color.black;  
			} 
			else if (attachNumber2 != null) 
			{
				transform.GetChild (y).name = attachNumber2 + StartNumber;
				transform.GetChild (y).GetComponentInChildren<Text> ().text = transform.GetChild (y).name;
				transform.GetChild (y).GetComponentInChildren<Text> ().alignment = TextAnchor.MiddleCenter;
				transform.GetChild (y).GetComponentInChildren<Text> ().fontSize = 18;
				transform.GetChild (y).GetComponentInChildren<Text> ().color = Color.black;  
			} 
			else 
			{
				transform.GetChild (y).name = StartNumber.ToString ();
			}
			StartNumber += 1;
        }
    }
}
