/*
 * Makes a letter button jump a word list to the first entry that starts with that letter. Start
 * wires the button click to OnClick, and SetLetter shows the letter in the child Text. OnClick
 * uses the parent string to pick one panel through gameManager and scans that panel's word items.
 * For each item it takes the first line of the word and compares the upper-cased first character
 * with letter. On the first match it hides the panel's search-letters image and scrolls the list
 * to that index; with no match, or with a parent value that matches no branch, nothing changes.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using DG.Tweening;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

public class SearchLetterButton : MonoBehaviour {
    public GameManager gameManager;

    public List<string> newWords;

    /// <summary>
    /// Compared against the upper-cased first character of each word, so only an upper-case letter,
    /// or a character that ToUpper leaves unchanged, can match.
    /// </summary>
    public char letter;

    /// <summary>
    /// Selects which panel OnClick searches; it must equal one of the exact, case-sensitive names
    /// tested there.
    /// </summary>
    public string parent;

	// Use this for initialization
	void Start () {
        // The lambda passes this button's own GameObject to OnClick on each click.
        gameObject.GetComponent<Button>().onClick.AddListener(()=>{this.OnClick(this.gameObject);});
    }
	
	// Update is called once per frame
	void Update () {
	
	}

    private void SetTextFontSize()
    {
        Common.SetFontSizeByPixel(gameObject, 55);
    }

    /// <summary>
    /// Call this after letter is set: the button shows whatever letter holds at that moment and
    /// then gets a 55-pixel font size.
    /// </summary>
    public void SetLetter()
    {
        gameObject.GetComponentInChildren<Text>().text = letter.ToString();
        SetTextFontSize();
    }

    public void OnClick(GameObject go)
    {
        // Each branch is a separate if, so the parent value alone decides which single panel, if
        // any, is searched.
        if (parent == "NewWordsAdd")
        {
            NewWordsAdd newWordsAdd = gameManager.newWordsAddPanel.GetComponent<NewWordsAdd>();
            // The buttons searched are those of the currently selected new-word set,
            // newWordsSelect.
            List<GameObject> optionButtons = newWordsAdd.GetNewOptionButtons(newWordsAdd.newWordsSelect);
            int index = -1;
            for (int i = 0; i < optionButtons.Count; i++)
            {
                // Only the text before the first line break counts. For "Apple\nfruit" the first
                // line is "Apple", which is upper-cased to "APPLE", and its first character 'A'
                // matches letter 'A'. An empty first line would make ToCharArray()[0] throw
                // IndexOutOfRangeException.
                string w = optionButtons[i].GetComponent<NewWordOptionButton>().word.Split('\n')[0];
                if (w.ToUpper().ToCharArray()[0] == letter)
                {
                    index = i;
                    // The break keeps the earliest match: with "Ant" at index 0 and "Apple" at
                    // index 1, letter 'A' gives index 0.
                    break;
                }
            }
            // Returning here also skips the later branches; none of them could match, because
            // parent equals at most one of the names.
            if (index < 0)
                return;
            // Only this branch also marks the matched option button, and it does so before hiding
            // the letter image and scrolling.
            newWordsAdd.MarkOptionButton(index);

            newWordsAdd.HideSearchLettersImage();
            newWordsAdd.SetScrollPosition(index);
            
        }

        if (parent == "NewWords")
        {
            // This local newWords hides the newWords field inside this block.
            NewWords newWords = gameManager.newWordsPanel.GetComponent<NewWords>();

            List<GameObject> optionButtons = newWords.GetNewOptionButtons(newWords.newWordsSelect);
            int index = -1;
            for (int i = 0; i < optionButtons.Count; i++)
            {
                string w = optionButtons[i].GetComponent<NewWordItem>().word.Split('\n')[0];
                if (w.ToUpper().ToCharArray()[0] == letter)
                {
                    index = i;
                    break;
                }
            }
            if (index < 0)
                return;

            newWords.HideSearchLettersImage();
            newWords.SetScrollPosition(index);
        }

        if (parent == "MyWords")
        {
            // MyWords is searched through its wordItems list directly, with no selection step.
            MyWords myWords = gameManager.myWordsPanel.GetComponent<MyWords>();
            int index = -1;
            for (int i = 0; i < myWords.wordItems.Count; i++)
            {
                string w = myWords.wordItems[i].GetComponent<WordItem>().word.Split('\n')[0];
                if (w.ToUpper().ToCharArray()[0] == letter)
                {
                    index = i;
                    break;
                }
            }
            if (index < 0)
                return;
            myWords.HideSearchLettersImage();
            myWords.SetScrollPosition(index);
            
        }

        if (parent == "Reading")
        {
            Reading reading = gameManager.readingPanel.GetComponent<Reading>();

            int index = -1;

            // The Reading panel keeps two lists. When isDegreeWords is true, wordItems is searched
            // and scrolled with the new-words method; otherwise allWordItems is searched and
            // scrolled with the all-words method.
            if (reading.isDegreeWords)
            {
                for (int i = 0; i < reading.wordItems.Count; i++)
                {
                    string w = reading.wordItems[i].GetComponent<ReadingWordItem>().word.Split('\n')[0];
                    if (w.ToUpper().ToCharArray()[0] == letter)
                    {
                        index = i;
                        break;
                    }
                }
                if (index < 0)
                    return;

                reading.HideSearchLettersImage();
                reading.SetNewWordsScrollPosition(index);
            }
            else
            {
                for (int i = 0; i < reading.allWordItems.Count; i++)
                {
                    string w = reading.allWordItems[i].GetComponent<ReadingWordItem>().word.Split('\n')[0];
                    if (w.ToUpper().ToCharArray()[0] == letter)
                    {
                        index = i;
                        break;
                    }
                }
                if (index < 0)
                    return;

                reading.HideSearchLettersImage();
                reading.SetAllWordsScrollPosition(index);
            }
        }

        if (parent == "Notes")
        {
            Notes notes = gameManager.notesPanel.GetComponent<Notes>();
            int index = -1;

            // Notes supplies its buttons through GetOptionButtons rather than a public list.
            List<GameObject> optionButtons = notes.GetOptionButtons();
            for (int i = 0; i < optionButtons.Count; i++)
            {
                string w = optionButtons[i].GetComponent<NoteWordItemButton>().word.Split('\n')[0];
                if (w.ToUpper().ToCharArray()[0] == letter)
                {
                    index = i;
                    break;
                }
            }
            if (index < 0)
                return;

            notes.HideSearchLettersImage();
            notes.SetScrollPosition(index);
        }

        if (parent == "NovelReading")
        {
            NovelReading novelReadingPage = gameManager.novelReadingPanel.GetComponent<NovelReading>();
            int index = -1;

            // Here, and in the Course, ListeningExam, ReadingNewWords and SymbolWords branches,
            // the searched list is read directly from a panel field.
            List<GameObject> optionButtons = novelReadingPage.wordItems;
            for (int i = 0; i < optionButtons.Count; i++)
            {
                string w = optionButtons[i].GetComponent<NovelWordItemButton>().word.Split('\n')[0];
                if (w.ToUpper().ToCharArray()[0] == letter)
                {
                    index = i;
                    break;
                }
            }
            if (index < 0)
                return;

            novelReadingPage.HideSearchLettersImage();
            novelReadingPage.SetNewWordsScrollPosition(index);
         }

        if (parent == "Course")
        {
            Course coursePage = gameManager.coursePanel.GetComponent<Course>();
            int index = -1;

            List<GameObject> optionButtons = coursePage.wordItems;
            for (int i = 0; i < optionButtons.Count; i++)
            {
                string w = optionButtons[i].GetComponent<CourseWordItemButton>().word.Split('\n')[0];
                if (w.ToUpper().ToCharArray()[0] == letter)
                {
                    index = i;
                    break;
                }
            }
            if (index < 0)
                return;

            coursePage.HideSearchLettersImage();
            coursePage.SetNewWordsScrollPosition(index);
        }

        if (parent == "ListeningExam")
        {
            // The variable name coursePage is reused here, but it holds the ListeningExam panel
            // component.
            ListeningExam coursePage = gameManager.listeningExamPanel.GetComponent<ListeningExam>();
            int index = -1;

            List<GameObject> optionButtons = coursePage.wordItems;
            for (int i = 0; i < optionButtons.Count; i++)
            {
                string w = optionButtons[i].GetComponent<ListeningExamWordItemButton>().word.Split('\n')[0];
                if (w.ToUpper().ToCharArray()[0] == letter)
                {
                    index = i;
                    break;
                }
            }
            if (index < 0)
                return;

            coursePage.HideSearchLettersImage();
            coursePage.SetNewWordsScrollPosition(index);
        }

        if (parent == "ReadingNewWords")
        {
            ReadingNewWords readingPage = gameManager.readingNewWordsPanel.GetComponent<ReadingNewWords>();
            int index = -1;

            List<GameObject> optionButtons = readingPage.newWordItems;
            for (int i = 0; i < optionButtons.Count; i++)
            {
                string w = optionButtons[i].GetComponent<ReadingNewWordItem>().word.Split('\n')[0];
                if (w.ToUpper().ToCharArray()[0] == letter)
                {
                    index = i;
                    break;
                }
            }
            if (index < 0)
                return;

            readingPage.HideSearchLettersImage();
            readingPage.SetNewWordsScrollPosition(index);
        }

        if (parent == "SymbolWords")
        {
            // The panel component is fetched from gameManager on every click, not cached.
            SymbolWords symbolWords = gameManager.symbolWordsPanel.GetComponent<SymbolWords>();
            int index = -1;

            List<GameObject> optionButtons = symbolWords.wordItems;
            for (int i = 0; i < optionButtons.Count; i++)
            {
                string w = optionButtons[i].GetComponent<SymbolWordItemButton>().word.Split('\n')[0];
                if (w.ToUpper().ToCharArray()[0] == letter)
                {
                    index = i;
                    break;
                }
            }
            if (index < 0)
                return;

            symbolWords.HideSearchLettersImage();
            // SymbolWords scrolls with SetScrollPosition, as NewWordsAdd, NewWords, MyWords and
            // Notes do; the remaining panels call SetNewWordsScrollPosition or
            // SetAllWordsScrollPosition.
            symbolWords.SetScrollPosition(index);
        }
    }
}
