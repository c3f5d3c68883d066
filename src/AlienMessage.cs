/*
 * Shows one line of alien text looked up by id. After 3 seconds it removes itself and advances the
 * Alien's nextMessageId along a fixed chain: welcome, helpme, stop, rainbow, rainbow2, rainbow3,
 * then empty, which stops new messages. Any other id, including won and gameOver, also ends the
 * chain.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class AlienMessage : MonoBehaviour {
    public string curMsgId = string.Empty;
    public static Dictionary<string, string> alienMsgDictionary = new Dictionary<string, string>() {
        { "welcome", "Please, help me" },
        { "helpme", "I'm under attack" },
        { "stop", "The single color wave" },
        { "rainbow", "Are bad for me" },
        { "rainbow2", "I need rainbow waves" },
        { "rainbow3", "To get home" },
        { "won", "Thank you, I can go home" },
        { "gameOver", "All is lost..." }
    };
    private int lifetime = 3;
    private float lifeStart;

    public void SetMessage(string msgId) {
        curMsgId = msgId;
        // The dictionary indexer throws KeyNotFoundException for an unknown id; the 3-second life
        // starts here, so this call must follow Instantiate.
        GetComponent<Text>().text = alienMsgDictionary[msgId];
        this.lifeStart = Time.time;
    }

	// Use this for initialization
	void Start () {
        
    }
	
	// Update is called once per frame
	void Update () {
	    if (Time.time >= lifeStart + lifetime) {
            // message end
            if (curMsgId == "welcome") {
                // The end of the welcome message starts wave spawning, with the first wave 5
                // seconds later.
                Main.UnpauseWaves(5);
                GameObject.Find("Alien").GetComponent<Alien>().nextMessageId = "helpme";
            } else if (curMsgId == "helpme") {
                GameObject.Find("Alien").GetComponent<Alien>().nextMessageId = "stop";
            } else if (curMsgId == "stop") {
                GameObject.Find("Alien").GetComponent<Alien>().nextMessageId = "rainbow";
            } else if (curMsgId == "rainbow") {
                GameObject.Find("Alien").GetComponent<Alien>().nextMessageId = "rainbow2";
            } else if (curMsgId == "rainbow2") {
                GameObject.Find("Alien").GetComponent<Alien>().nextMessageId = "rainbow3";
            } else {
                GameObject.Find("Alien").GetComponent<Alien>().nextMessageId = string.Empty;
            }
            Destroy(gameObject);
        }
	}
}
