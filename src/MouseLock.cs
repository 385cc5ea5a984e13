using UnityEngine;

public class MouseLock : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
        // Set every frame so the cursor stays hidden even if something else shows it.
        Cursor.visible = false;
	}
}
