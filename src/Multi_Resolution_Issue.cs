using UnityEngine;

public class Multi_Resolution_Issue : MonoBehaviour {

	//DEFINE THE DEFAULT RESOLUTION FOR GUI TEXTURES
	[SerializeField] Vector2 _definedResoulution; 

	//CALCULAE WIDTH AND HEIGHT RATIOS
	private float _widthToHeightRatio;

	// Use this for initialization
	void Start () {
		setScale();
	}

	//FUNCTION TO SET THE SCALE OF THE GUI TEXTURES AS PER SCREEN RESOLUTION
	void setScale(){
		//CALUCLATE WIDTH AND HEIGHT RATIOS
		_widthToHeightRatio = (float)Screen.width/Screen.height;

		//NOW ASSIGN VALUE FOR WIDTH AND HEIGHT ACCORDINGLY
		transform.localScale = new Vector3(_definedResoulution.x,_definedResoulution.y*_widthToHeightRatio,1f);
	}
}
