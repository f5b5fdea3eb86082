/*
 * Holds a static instance that sets the text of three child UI Text elements, which Awake finds by
 * their object names.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIGameTexts : MonoBehaviour {
    [HideInInspector]
    public static UIGameTexts instance;

    Text TextLifeCounter;
    Text TextBannerCounter;
    Text TextInform;

    void Awake () {
        instance = this;

        // Passing true includes inactive children. If a name matches no child, its field stays
        // null and the matching setter has no Text to write to.
        Transform[] tr_arr = GetComponentsInChildren<Transform>(true);
        foreach (Transform tr in tr_arr)
        {
            if (tr.name == "TextLifeCounter")
            {
                TextLifeCounter = tr.GetComponent<Text>();
            }
            else
            if (tr.name == "TextBannerCounter")
            {
                TextBannerCounter = tr.GetComponent<Text>();
            }
            else
            if (tr.name == "TextInform")
            {
                TextInform = tr.GetComponent<Text>();
            }
        }
    }

    /// <summary>
    /// Установить текст счетчика жизней
    /// </summary>
    public void SetTextLifeCounter(string _text)
    {
        TextLifeCounter.text = _text;
    }

    /// <summary>
    /// Установить текст счетчика баннеров
    /// </summary>
    public void SetTextBannerCounter(string _text)
    {
        TextBannerCounter.text = _text;        
    }

    /// <summary>
    /// Установить текст в окно вывода информации
    /// </summary>
    public void SetTextInform(string _text, Color _col)
    {
        // Only the inform text takes a colour, and that colour stays applied until the next call.
        TextInform.text = _text;
        TextInform.color = _col;        
    }
}
