/*
 * Tracks player health, draws it as a scaled health bar and percent text, and flashes a damage
 * overlay that fades each frame. Hits taken through decreaseHealth lower health; at zero it stops
 * taking damage and tells the game manager the game is lost.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayerHealth : MonoBehaviour {

    [SerializeField]
    private float _playerMaxHealth;
    [SerializeField]
    private float _demangeAmmount;
    [SerializeField]
    private float _demageSmoothOut;

    private float _currentHealth;
    private Transform _healthBar;
    private RawImage _demageSprite;
    private Gamemanager _localGamemanager;
    public static bool _playerDeath = false;
    Text HpText;
    // Use this for initialization
    void Start () {
        _playerMaxHealth = PlayerPrefs.GetFloat("Health",500);
        // The flag is static and outlives the scene, so it is reset here for a new round.
        _playerDeath = false;
        _healthBar =  GameObject.FindGameObjectWithTag("Health Bar").transform;
       
        HpText = GameObject.FindGameObjectWithTag("HpText").GetComponent<Text>();
        _currentHealth = _playerMaxHealth;
        _healthBar.localScale = new Vector3(_currentHealth / _playerMaxHealth,1,1);
        _demageSprite = GameObject.FindGameObjectWithTag("Demage").GetComponent<RawImage>();
        _localGamemanager = GameObject.FindGameObjectWithTag("Gamemanager").GetComponent<Gamemanager>();

        HpText.text = "Hp" + Mathf.RoundToInt(_healthBar.localScale.x * 100);
    }
	
	// Update is called once per frame
	void Update () {
        // Eases alpha toward zero at a rate set by _demageSmoothOut, so each hit's flash fades
        // out.
        _demageSprite.color = new Color(1, 1, 1, Mathf.Lerp(_demageSprite.color.a,0,Time.deltaTime * _demageSmoothOut));
    }

    public void decreaseHealth(float _demageAmmount)
    {
        if (_playerDeath)
            return;
        _currentHealth -= _demageAmmount;

        if (_currentHealth <= 0f)
        {
            _healthBar.localScale = new Vector3(0, 1, 1);
            _playerDeath = true;
            globalBroadCast();
        }
        else {
            // Example: max 500 after a 125 hit leaves 375, scale 0.75, text Hp75.
            _healthBar.localScale = new Vector3(_currentHealth / _playerMaxHealth, 1, 1);
            HpText.text = "Hp" + Mathf.RoundToInt(_healthBar.localScale.x * 100);
            // The overlay brightens by the serialized _demangeAmmount, not by the damage received.
            _demageSprite.color = new Color(1, 1, 1, _demageSprite.color.a + _demangeAmmount);
        }   
    }

    void globalBroadCast() {
        _localGamemanager.BroadcastMessage("GameDecision", Gamemanager.GameStatus.Lose);
    }
}
