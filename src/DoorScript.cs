/*
 * A door on a locked-doors map that poses a question and is answered by dragging a key onto it.
 * Clicking the door shows its question bubble and fills the shared Keys list with its candidate
 * keys; a second click hides the bubble and destroys those keys. Dropping the correct key reports
 * a correct answer to SuperScript, opens the door, unblocks its child doors, turns its lines
 * green, frees rewards and adds score. Dropping another listed key reports a wrong answer,
 * subtracts score and briefly shows the choice in red. LockedDoorsMaster.doorsClickable lets only
 * one door be inspected at a time, and rerender draws the door from state, isGoal and keysFound.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class DoorScript : MonoBehaviour, IDropHandler, IPointerEnterHandler, IPointerExitHandler, IPointerDownHandler
{
    public GameObject rewardsPanel;
    public GameObject key;

    public LockedDoorsMaster l;
    public GameObject questionBubble;
    public GameObject correctQuestionBubble;
    public GameObject incorrectQuestionBubble;
    public GameObject rewardsButton;

    // door data
    private string question;
    /// <summary>
    /// Passed to LockedDoorsMaster.freeDependencies when the door opens. An empty list keeps the
    /// rewards panel hidden.
    /// </summary>
    private List<string> rewards = new List<string>();
    /// <summary>
    /// Labels of the key clones spawned on click. Dropping any of them other than correctKey counts
    /// as a wrong answer.
    /// </summary>
    public List<string> keys = new List<string>();
    /// <summary>
    /// When false, keys are shown half-transparent with their KeyScript turned off, the lock is
    /// drawn at half alpha and drops are ignored.
    /// </summary>
    public bool keysFound;
    private string correctKey;
    /// <summary>
    /// A door stays Blocked until a parent opens and calls unBlock. Only a Locked door accepts
    /// drops.
    /// </summary>
    public DoorState state; // whether door is blocked, locked or opened

    // extra data
    public List<GameObject> children = new List<GameObject>();
    public List<GameObject> lines = new List<GameObject>();
    /// <summary>
    /// Goal doors use the master sprites and end the game when opened.
    /// </summary>
    private bool isGoal; // whether or not the door is the goal.
    public bool active; // whether or not the door is on the map

    // helpers
    private bool clicked;
    private SuperScript superScript;

    // Start is called before the first frame update
    void Start()
    {
        superScript = GameObject.Find("SuperScript").GetComponent<SuperScript>();
        // Children 3, 4 and 5 are fixed positions in the door's hierarchy, so reordering them
        // breaks these lookups.
        questionBubble = this.gameObject.transform.GetChild(3).gameObject;
        correctQuestionBubble = this.gameObject.transform.GetChild(4).gameObject;
        incorrectQuestionBubble = this.gameObject.transform.GetChild(5).gameObject;

        l = GameObject.Find("LockedDoorsMaster").GetComponent<LockedDoorsMaster>();
        rerender();
    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// The lists are stored by reference, not copied. Nothing is redrawn here, so a call made after
    /// Start shows only at the next rerender.
    /// </summary>
    public void setDoorVariables(string question, List<string> rewards, List<string> keys, bool keysFound, string correctKey, 
                                DoorState state, bool isGoal, bool active) {
        this.question = question;
        this.rewards = rewards;
        this.keys = keys;
        this.keysFound = keysFound;
        this.correctKey = correctKey;
        this.state = state;
        this.isGoal = isGoal;
        this.active = active;
    }

    public void showRewards() {
        // Toggles the panel. With no rewards, it always hides it.
        if (rewards.Count != 0 && !rewardsPanel.activeSelf) {
            rewardsPanel.SetActive(true);
        } else {
            rewardsPanel.SetActive(false);
        }
    }

    void IPointerEnterHandler.OnPointerEnter(PointerEventData eventData)
    {
        // Hover only shows or hides the bubble when no click has opened it, so leaving the door
        // does not close an inspected door.
        if (!clicked)
        {
            if (state == DoorState.Opened)
            {
                correctQuestionBubble.SetActive(true);
            }
            else
            {
                questionBubble.SetActive(true);
            }
        }
    }

    void IPointerExitHandler.OnPointerExit(PointerEventData eventData)
    {
        if (!clicked)
        {
            if (state == DoorState.Opened)
            {
                correctQuestionBubble.SetActive(false);
            }
            else
            {
                questionBubble.SetActive(false);
            }
        }
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        // The first click needs the shared flag and claims it. Clicking another door while one is
        // open does nothing, because that door's clicked is false and the flag is taken.
        if (l.doorsClickable && !clicked)
        {
            l.doorsClickable = false;
            if (state == DoorState.Opened)
            {
                correctQuestionBubble.SetActive(true);
            }
            else
            {
                questionBubble.SetActive(true);
                rewardsButton.SetActive(true);
                if (keysFound) {
                    foreach (var s in keys)
                    {
                        var clone = Instantiate(key);
                        // Every clone goes into the shared Keys scroll list, which is found by
                        // name each time.
                        clone.transform.SetParent(GameObject.Find("Keys").transform.Find("Viewport").Find("Content"));
                        clone.transform.Find("Text").GetComponent<Text>().text = s;
                        if (isGoal) {
                            var sprite = Resources.Load<Sprite>("LockedDoors/Sprites/masterKey");
                            clone.transform.Find("Image").GetComponent<Image>().overrideSprite = sprite;
                        }
                    }
                } else {
                    foreach (var s in keys)
                    {
                        var clone = Instantiate(key);
                        clone.transform.SetParent(GameObject.Find("Keys").transform.Find("Viewport").Find("Content"));
                        clone.transform.Find("Text").GetComponent<Text>().text = s;
                        if (isGoal) {
                            var sprite = Resources.Load<Sprite>("LockedDoors/Sprites/masterKey");
                            clone.transform.Find("Image").GetComponent<Image>().overrideSprite = sprite;
                        }
                        // Half alpha plus a disabled KeyScript marks keys that cannot be used
                        // until unlockKeys runs.
                        Color newTransparency = clone.transform.Find("Image").GetComponent<Image>().color;
                        newTransparency.a = 0.5f;
                        clone.transform.Find("Image").GetComponent<Image>().color = newTransparency;
                        clone.GetComponent<KeyScript>().enabled = false;
                    }
                }
            }
            clicked = true;
        }
        else if (clicked)
        {
            // The second click releases the shared flag and hides everything this door showed.
            l.doorsClickable = true;
            if (state == DoorState.Opened)
            {
                correctQuestionBubble.SetActive(false);
                rewardsPanel.SetActive(false);
            }
            else
            {
                questionBubble.SetActive(false);
                rewardsButton.SetActive(false);
                rewardsPanel.SetActive(false);
            }
            // Every key clone goes, however many the door spawned; an opened door spawns none.
            for (int i = 0; i < GameObject.Find("Keys").transform.Find("Viewport").Find("Content").childCount; i++)
            {
                // Destroy removes objects only at the end of the frame, so childCount and
                // GetChild(i) stay stable while this loop runs.
                Destroy(GameObject.Find("Keys").transform.Find("Viewport").Find("Content").transform.GetChild(i).gameObject);
            }
            clicked = false;
        }
    }

    public void OnDrop(PointerEventData eventData)
    {
        // The dragged object must have a Text child holding the key label.
        string keyName = eventData.pointerDrag.transform.Find("Text").GetComponent<Text>().text;
        // Blocked and Opened doors, doors without keysFound, and keys not in this door's list are
        // all ignored.
        if (state == DoorState.Locked && keysFound && correctKey.Equals(keyName))
        {
            // The answer is reported with the question text, so SuperScript can match it to the
            // item that was asked.
            superScript.answeredCorrect(question);
            state = DoorState.Opened;
            questionBubble.SetActive(false);
            rewardsButton.SetActive(false);
            rewardsPanel.SetActive(false);
            correctQuestionBubble.SetActive(true);
            // rerender runs after the state changes to Opened, so the opened sprites are drawn.
            rerender();
            foreach (GameObject child in children)
            {
                child.GetComponent<DoorScript>().unBlock();
            }
            foreach (GameObject line in lines)
            {
                line.GetComponent<Image>().color = new Color(0, 1, 0);
            }
            if (rewards.Count != 0)
            {
                l.freeDependencies(rewards);
            }
            l.addScore();
            if (isGoal) {
                l.endGame();
            }
        }
        else if (state == DoorState.Locked && keysFound && keys.Contains(keyName))
        {
            superScript.answeredIncorrect(question);
            l.subtractScore();
            // The coroutine is started by name, so renaming IncorrectAnswer breaks this call.
            StartCoroutine("IncorrectAnswer", keyName);
        }
    }

    IEnumerator IncorrectAnswer(string s) {
        // Rich-text color markup appends the chosen key in red after the question.
        string newText = question + ' ' + "<color=red>" + s + "</color>";
        incorrectQuestionBubble.transform.Find("Text").GetComponent<Text>().text = newText;
        questionBubble.SetActive(false);
        incorrectQuestionBubble.SetActive(true);
        yield return new WaitForSeconds(2);
        incorrectQuestionBubble.SetActive(false);
        questionBubble.SetActive(true);
        // After two seconds the bubble text goes back to the plain question, ready for the next
        // wrong answer.
        incorrectQuestionBubble.transform.Find("Text").GetComponent<Text>().text = question;
    }

    public void unBlock()
    {
        state = DoorState.Locked;
        rerender();
    }

    public void unlockKeys()
    {
        keysFound = true;
        rerender();
    }

    /// <summary>
    /// Blocked and Locked look the same. The lock is drawn at full alpha once keys are found and at
    /// half alpha before that, and goal doors swap in the master sprites.
    /// </summary>
    private void rerender()
    {
        Sprite sprite;
        if (isGoal)
        {
            if (state == DoorState.Blocked || state == DoorState.Locked)
            {
                sprite = Resources.Load<Sprite>("LockedDoors/Sprites/masterDoorClosed");
                this.gameObject.transform.Find("Image").GetComponent<Image>().overrideSprite = sprite;
                sprite = Resources.Load<Sprite>("LockedDoors/Sprites/masterLockClosed");
                this.gameObject.transform.Find("doorLock").GetComponent<Image>().overrideSprite = sprite;
                if (keysFound)
                {
                    Color newTransparency = this.gameObject.transform.Find("doorLock").GetComponent<Image>().color;
                    newTransparency.a = 1f;
                    this.gameObject.transform.Find("doorLock").GetComponent<Image>().color = newTransparency;
                }
                else
                {
                    Color newTransparency = this.gameObject.transform.Find("doorLock").GetComponent<Image>().color;
                    newTransparency.a = 0.5f;
                    this.gameObject.transform.Find("doorLock").GetComponent<Image>().color = newTransparency;
                }
            }
            else if (state == DoorState.Opened)
            {
                sprite = Resources.Load<Sprite>("LockedDoors/Sprites/masterDoorOpened");
                this.gameObject.transform.Find("Image").GetComponent<Image>().overrideSprite = sprite;
                sprite = Resources.Load<Sprite>("LockedDoors/Sprites/masterLockOpened");
                this.gameObject.transform.Find("doorLock").GetComponent<Image>().overrideSprite = sprite;
            }
        } else
        if (state == DoorState.Blocked || state == DoorState.Locked)
        {
            sprite = Resources.Load<Sprite>("LockedDoors/Sprites/doorClosed");
            this.gameObject.transform.Find("Image").GetComponent<Image>().overrideSprite = sprite;
            sprite = Resources.Load<Sprite>("LockedDoors/Sprites/doorLockClosed");
            this.gameObject.transform.Find("doorLock").GetComponent<Image>().overrideSprite = sprite;
            if (keysFound)
            {
                Color newTransparency = this.gameObject.transform.Find("doorLock").GetComponent<Image>().color;
                newTransparency.a = 1f;
                this.gameObject.transform.Find("doorLock").GetComponent<Image>().color = newTransparency;
            }
            else
            {
                Color newTransparency = this.gameObject.transform.Find("doorLock").GetComponent<Image>().color;
                newTransparency.a = 0.5f;
                this.gameObject.transform.Find("doorLock").GetComponent<Image>().color = newTransparency;
            }
        }
        else if (state == DoorState.Opened)
        {
            sprite = Resources.Load<Sprite>("LockedDoors/Sprites/doorOpened");
            this.gameObject.transform.Find("Image").GetComponent<Image>().overrideSprite = sprite;
            sprite = Resources.Load<Sprite>("LockedDoors/Sprites/doorLockOpened");
            this.gameObject.transform.Find("doorLock").GetComponent<Image>().overrideSprite = sprite;
        }
    }
}
