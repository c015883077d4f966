/*
 * Turns game events into on-screen feedback: floating score text, mile tags, and the jump,
 * double-jump and slide instruction panels. It is a plain listener object rather than a component.
 * The constructor registers it for six events and Destroy removes the same six.
 * EventHandlerCallBack unpacks each event's payload and routes it to a Process method, which loads
 * a prefab or toggles panels on the GetPanels component of the scene object named UI. Story levels
 * pick the panel from the level number, while endless mode steps through the three panels with its
 * own counter.
 */
using UnityEngine;
using System;
using System.Collections;

/*-------------------------------------------------------------------
 * 				  UI MESSAGE CLASS
 * Spawns score fonts and mile tags from prefabs
 * Shows the instruction panels for the tutorial
 *-------------------------------------------------------------------*/
public class UIMessage : EventListener {

    /// <summary>
    /// Position in the endless-mode tutorial sequence: 0 shows jump next, 1 double jump, 2 slide,
    /// and 3 or more means the sequence is finished.
    /// </summary>
    int m_iCount;
    int m_iLevelNo;

	//-------------------------------------------------------------------
	// Constructor
	//-------------------------------------------------------------------
	/// <summary>
	/// Initializes a new instance of the <see cref="UIMessage"/> class.
	/// </summary>
    public UIMessage() {
         m_iCount = 0;
         // Registration happens on construction, so the object receives events at once, and it
         // lasts until Destroy is called.
         RegisterEvents();
    }
    void ProcessScore(int score, Vector3 pos) {
        // The loaded prefab must carry a ScoreFont component; its SetValues then schedules the
        // removal of the instance two seconds later.
        GameObject obj = UnityEngine.Object.Instantiate(Resources.Load("Prefabs/Miscellaneous/3DScoreFont")) as GameObject;
        // Integer Random.Range excludes its maximum, so the text rises 40 to 149 units above the
        // reported position, e.g. a hit at y = -200 shows between -160 and -51.
        pos.y += UnityEngine.Random.Range(40, 150);
        
        obj.transform.position = pos;
        obj.GetComponent<ScoreFont>().SetValues(score);
    }
   void ProcessMileTag(int levelNo) {
        GameObject obj = UnityEngine.Object.Instantiate(Resources.Load("Prefabs/Miscellaneous/MileTag")) as GameObject;
        // Appends to whatever text the prefab's label already has, so that text acts as a prefix
        // to the number.
        obj.transform.FindChild("milelevel").GetComponent<UILabel>().text += levelNo.ToString();
    }
    void ProcessInstruction(int levelNo) {
        // Only levels 0 to 2 have an instruction. Higher numbers return here, and negative ones
        // match no branch, so neither changes anything.
        if(levelNo > 2)
            return;
        // In endless mode this method does nothing; ProcessInstructionEndless handles the panels
        // there.
        if(!(LevelManager.m_bEndless)) {
            // Each branch turns on one panel and turns the other two off, so after the call
            // exactly one is visible: 0 jump, 1 double jump, 2 slide.
            if (levelNo == 0) {
                GameObject.Find("UI").GetComponent<GetPanels>().m_UIpanelInstructionsJump.SetActive(true);
                GameObject.Find("UI").GetComponent<GetPanels>().m_UIpanelInstructionsDoubleJump.SetActive(false);
                GameObject.Find("UI").GetComponent<GetPanels>().m_UIpanelInstructionsSlide.SetActive(false);
            }//if ends
            else if (levelNo == 1) {
                GameObject.Find("UI").GetComponent<GetPanels>().m_UIpanelInstructionsJump.SetActive(false);
                GameObject.Find("UI").GetComponent<GetPanels>().m_UIpanelInstructionsDoubleJump.SetActive(true);
                GameObject.Find("UI").GetComponent<GetPanels>().m_UIpanelInstructionsSlide.SetActive(false);
            }//else if ends
            else if (levelNo == 2) {
                GameObject.Find("UI").GetComponent<GetPanels>().m_UIpanelInstructionsJump.SetActive(false);
                GameObject.Find("UI").GetComponent<GetPanels>().m_UIpanelInstructionsDoubleJump.SetActive(false);
                GameObject.Find("UI").GetComponent<GetPanels>().m_UIpanelInstructionsSlide.SetActive(true);
            }//else if ends
        }//if(!(LevelManager.m_bEndless)) ends
    }//ProcessInstruction ends

    void ProcessInstructionEndless(int levelNo) {
        // Level 0 restarts the sequence, e.g. a count of 3 drops to 0 and the jump panel shows
        // again.
        if (levelNo == 0)
            m_iCount = 0;
        // Once all three panels have been shown, further calls do nothing until a level 0 call
        // resets the counter.
        if (m_iCount > 2)
            return;
        // The reset above runs even outside endless mode, but the counter only advances inside
        // this block.
        if (LevelManager.m_bEndless) {
            // Each call advances the counter by one and shows the next panel, so three calls show
            // jump, double jump and slide in turn, whatever nonzero level numbers are passed.
            if (m_iCount == 0) {
                m_iCount++;
                GameObject.Find("UI").GetComponent<GetPanels>().m_UIpanelInstructionsJump.SetActive(true);
                GameObject.Find("UI").GetComponent<GetPanels>().m_UIpanelInstructionsDoubleJump.SetActive(false);
                GameObject.Find("UI").GetComponent<GetPanels>().m_UIpanelInstructionsSlide.SetActive(false);
            }//if ends
            else if (m_iCount == 1) {
                m_iCount++;
                GameObject.Find("UI").GetComponent<GetPanels>().m_UIpanelInstructionsJump.SetActive(false);
                GameObject.Find("UI").GetComponent<GetPanels>().m_UIpanelInstructionsDoubleJump.SetActive(true);
                GameObject.Find("UI").GetComponent<GetPanels>().m_UIpanelInstructionsSlide.SetActive(false);
            }//else if ends
            else if (m_iCount == 2) {
                m_iCount++;
                GameObject.Find("UI").GetComponent<GetPanels>().m_UIpanelInstructionsJump.SetActive(false);
                GameObject.Find("UI").GetComponent<GetPanels>().m_UIpanelInstructionsDoubleJump.SetActive(false);
                GameObject.Find("UI").GetComponent<GetPanels>().m_UIpanelInstructionsSlide.SetActive(true);
            }//else if ends
        }//if(LevelManager.m_bEndless) ends
    }//ProcessInstructionEndless ends

    public void RegisterEvents() { 
        // The six events here must stay in step with those removed in UnRegisterEvents.
        EventHandler.SharedInstance().AddListener(EventId.Event_GENERATE_SCOREFONT,this);
        EventHandler.SharedInstance().AddListener(EventId.EVENT_GENERATE_INSTRUCTION,this);
        EventHandler.SharedInstance().AddListener(EventId.Event_GENERATE_MILETAG,this);
        EventHandler.SharedInstance().AddListener(EventId.EVENT_SHOW_TUTORIAL_ENDLESS,this);
        EventHandler.SharedInstance().AddListener(EventId.EVENT_REPLAY_LEVEL, this);
        EventHandler.SharedInstance().AddListener(EventId.EVENT_START_GAME, this);
    }

    public void UnRegisterEvents() { 
        EventHandler.SharedInstance().RemoveListener(EventId.Event_GENERATE_SCOREFONT, this);
        EventHandler.SharedInstance().RemoveListener(EventId.EVENT_GENERATE_INSTRUCTION, this);
        EventHandler.SharedInstance().RemoveListener(EventId.Event_GENERATE_MILETAG, this);
        EventHandler.SharedInstance().RemoveListener(EventId.EVENT_SHOW_TUTORIAL_ENDLESS, this);
        EventHandler.SharedInstance().RemoveListener(EventId.EVENT_REPLAY_LEVEL, this);
        EventHandler.SharedInstance().RemoveListener(EventId.EVENT_START_GAME, this);
    }

    public void EventHandlerCallBack(EventId type, object data) {
            switch (type) {
                case EventId.Event_GENERATE_SCOREFONT:
                    // The payload must be a Hashtable with an int under score and a Vector3 under
                    // position. The unboxing casts throw if either is missing or of another type.
                    Hashtable hashTable = data as Hashtable;
                    int score = (int)hashTable["score"];
                    Vector3 pos = (Vector3)hashTable["position"];
                    ProcessScore(score, pos);
                    break;
                case EventId.EVENT_SHOW_TUTORIAL_ENDLESS:
                    // The flag is set before the call, whether or not the counter lets a panel
                    // appear.
                    ObstacleSpawner.g_bIsInstructionShowing = true;
                    int levelNoEndless = (int)data;
                    ProcessInstructionEndless(levelNoEndless);
                    break;
                case EventId.Event_GENERATE_MILETAG:
                    int levelNo = (int)data;
                    // The tag shows the level plus one, e.g. level 0 reads 1, while the
                    // instruction check uses the raw level.
                    ProcessMileTag(levelNo + 1);
                    ProcessInstruction(levelNo);
                    break;
                case EventId.EVENT_GENERATE_INSTRUCTION:
                    int levelNoInstruction = (int)data;
                    ProcessInstruction(levelNoInstruction);
                    break;          
                case EventId.EVENT_START_GAME:
                // Both events share this handling. In endless mode it hides the double-jump and
                // slide panels and leaves the jump panel as it is.
                case EventId.EVENT_REPLAY_LEVEL:
                if (LevelManager.m_bEndless) {
                    GameObject.Find("UI").GetComponent<GetPanels>().m_UIpanelInstructionsDoubleJump.gameObject.SetActive(false);
                    GameObject.Find("UI").GetComponent<GetPanels>().m_UIpanelInstructionsSlide.gameObject.SetActive(false);
                }
                break;
                default:
                    break;
            }//Switch ends
    }//EventHandlerCallBack ends

    /*-------------------------------------------------------------------
     * 						DESTROY FUNCTION
     * Unregisters all the events this class listens to
     *-------------------------------------------------------------------*/
    public void Destroy()
    {
            // The listener stays registered until this is called; the constructor is the only
            // place that registers it.
            UnRegisterEvents();
    }
}//class ends
