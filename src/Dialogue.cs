/*
 * Plays a chapter's scripted dialogue with a typewriter effect while the game is paused.
 * setPlayerDialogue decides whether anything plays. When the chapter index is past the dialogue
 * table, or the chapter has already been passed, the panel is switched off through
 * Tool.SetCoroutine. Otherwise the game is paused and hideDialogue types each line and shows its
 * speaker's head image. Disabling the panel ends the dialogue, either when the lines run out or
 * after two clicks through setHideDialogue. OnDisable then hides the heads, unpauses under the
 * same test that paused, and starts the game after a start dialogue.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;

public class Dialogue : MonoBehaviour
{

    public RectTransform[] dialogheHeadIma;
    public Text dialogueText;
    string dialogueString;
    public Transform AllTF;

    UiMgr.DialogueEnum curDiaEnum;

    int tempDia;
    UiMgr.WordWithEnum[] dialogueStr;

    /// <summary>
    /// Seconds left in which a second click closes the dialogue; 0 means no click is pending.
    /// </summary>
    float ClickDelayTm;

    void Update()
    {
        setHideDialogueDelayTm();
    }

    public void setPlayerDialogue(UiMgr.DialogueEnum diaEnum)
    {
        gameObject.SetActive(true);
        AllTF.gameObject.SetActive(false);
        curDiaEnum = diaEnum;
        if (Data.self.curChapterI >= UiMgr.Self.PlayerDialogues.Length)
        {
            Tool.SetCoroutine(this, () =>
            {
                gameObject.SetActive(false);
            });
        }
        else if (Data.self.savePassChapterI < Data.self.curChapterI)
        {
            TimeScale.SetPause(true);
            dialogueString = string.Empty;
            AllTF.gameObject.SetActive(true);
            StartCoroutine(hideDialogue(diaEnum));
        }
        else
        {
            Tool.SetCoroutine(this, () =>
            {
                gameObject.SetActive(false);
            });
        }

    }

    IEnumerator hideDialogue(UiMgr.DialogueEnum diaEnum)
    {
        // The start lines are the default, so a DialogueEnum value matching none of the cases
        // below plays them.
        dialogueStr = UiMgr.Self.PlayerDialogues[Data.self.curChapterI].start;
        switch (diaEnum)
        {
            case UiMgr.DialogueEnum.StartDia:
                dialogueStr = UiMgr.Self.PlayerDialogues[Data.self.curChapterI].start;
                break;
            case UiMgr.DialogueEnum.EndDia:
                dialogueStr = UiMgr.Self.PlayerDialogues[Data.self.curChapterI].end;
                break;
            case UiMgr.DialogueEnum.BossDia:
                dialogueStr = UiMgr.Self.PlayerDialogues[Data.self.curChapterI].boss;
                break;
        }
        // tempDia advances only in the else branch, so each line takes two passes: one types it,
        // and the next sees the full length, waits and moves on.
        for (tempDia = 0; tempDia < dialogueStr.Length; )
        {
            string diaStr = dialogueStr[tempDia].word;
            // The speaker enum's integer value indexes dialogheHeadIma, so every speaker value
            // must be below its length.
            dialogheHeadIma[(int)(dialogueStr[tempDia].speaker)].gameObject.SetActive(true);
            if (dialogueString.Length != diaStr.Length)
            {
                char[] s = dialogueStr[tempDia].word.ToCharArray();
                foreach (char c in s)
                {
                    dialogueString = dialogueString + c;
                    dialogueText.text = dialogueString;
                    // Each character waits 0.05 s, so a 10-character line types in about 0.5 s.
                    float tempTime = Tool.unscaledTime + 0.05f;
                    while (Tool.unscaledTime < tempTime)
                    {
                        yield return null;
                    }
                }
            }
            else
            {
                float tempTime = Tool.unscaledTime + 0.5f;
                while (Tool.unscaledTime < tempTime)
                {
                    yield return null;
                }
                // The last line's head is left visible and is cleared with the rest below.
                if (tempDia != dialogueStr.Length - 1)
                {
                    dialogheHeadIma[(int)(dialogueStr[tempDia].speaker)].gameObject.SetActive(false);
                }
                tempDia++;
                dialogueString = string.Empty;
            }
        }
        if (tempDia == dialogueStr.Length)
        {
            float tempTime = Tool.unscaledTime + 0.5f;
            while (Tool.unscaledTime < tempTime)
            {
                yield return null;
            }
            // Deactivating the panel below runs OnDisable, which unpauses and may start the game.
            for (int i = 0; i < dialogheHeadIma.Length; i++)
            {
                dialogheHeadIma[i].gameObject.SetActive(false);
            }
            gameObject.SetActive(false);
        }
    }

    void HideDialogue()
    {
        gameObject.SetActive(false);
    }

    void OnDisable()
    {
        for (int i = 0; i < dialogheHeadIma.Length; i++)
        {
            dialogheHeadIma[i].gameObject.SetActive(false);
        }
        // This repeats the check under which setPlayerDialogue paused, so unpausing happens only
        // in that case.
        if (Data.self.curChapterI < UiMgr.Self.PlayerDialogues.Length)
        {
            if (Data.self.savePassChapterI < Data.self.curChapterI)
            {
                TimeScale.SetPause(false);
            }
        }
        if (Player.self != null)
        {
            if (curDiaEnum == UiMgr.DialogueEnum.StartDia)
            {
                Player.self.SetGameStartState();
            }
        }
    }

    public void setHideDialogue()
    {
        // The first click arms a 0.5 s window, and a second click inside it closes the dialogue.
        if (ClickDelayTm > 0)
        {
            HideDialogue();
            ClickDelayTm = 0f;
        }
        else
        {
            ClickDelayTm = 0.5f;
        }
    }

    void setHideDialogueDelayTm()
    {
        // Update counts the window down by Tool.deltaTime and clamps it to 0.
        if (ClickDelayTm > 0)
        {
            ClickDelayTm -= Tool.deltaTime;
        }
        else
        {
            ClickDelayTm = 0f;
        }
    }
}
