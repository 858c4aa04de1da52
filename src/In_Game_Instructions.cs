/*
 * Types a sequence of story lines into a UI text one character at a time, advancing on a button
 * press or the Return key. Once every line has been shown, it activates and deactivates the
 * configured objects, shows the objective text and hides itself.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class In_Game_Instructions : MonoBehaviour
{
    public string[] Story;
    public Text txt;
    public GameObject NextBtn;
    int CurrentIndex = 0;
    public GameObject[] ObjectToActivate;
    public GameObject[] ObjectToDeActivate;
    public string Objective;
    public Text Current_Text;

    public bool WinTrigger;

    void OnEnable()
    {
        Current_Text.text = string.Empty;

        for (int i = 0; i < ObjectToActivate.Length; i++)
        {
            ObjectToActivate[i].SetActive(false);
        }

        // CurrentIndex is not reset here, so enabling the object again resumes from the next
        // unshown line.
        Btn_Next();
    }

    void Update()
    {
        // Return only advances while the grandparent object is active in the hierarchy.
        if (Input.GetKeyDown(KeyCode.Return) && transform.parent.parent.gameObject.activeInHierarchy)
        {
            Btn_Next();
        }
    }
    IEnumerator PlayText()
    {
        string Current = Story[CurrentIndex];
        // The index is incremented before typing, so Btn_Next's bound check already counts the
        // line being typed.
        CurrentIndex++;

        foreach (char letter in Current)
        {
            txt.text += letter;
            // Each character waits 0.05 s, so a 40-character line takes about 2 seconds.
            yield return new WaitForSeconds(0.05f);
        }

        NextBtn.SetActive(true);
    }

    public void Btn_Next()
    {
        if (CurrentIndex < Story.Length)
        {
            StopCoroutine("PlayText");
            txt.text = string.Empty;
            StartCoroutine("PlayText");
        }
        else
        {
            if (WinTrigger)
            {
                for (int i = 0; i < ObjectToActivate.Length; i++)
                {
                    ObjectToActivate[i].SetActive(true);
                }

                for (int i = 0; i < ObjectToDeActivate.Length; i++)
                {
                    ObjectToDeActivate[i].SetActive(false);
                }

                Current_Text.text = Objective;

                gameObject.SetActive(false);
            }
            else
            {

                for (int i = 0; i < ObjectToActivate.Length; i++)
                {
                    ObjectToActivate[i].SetActive(true);
                }

                for (int i = 0; i < ObjectToDeActivate.Length; i++)
                {
                    ObjectToDeActivate[i].SetActive(false);
                }

                Current_Text.text = Objective;

                gameObject.SetActive(false);
            }
        }
    }
}
