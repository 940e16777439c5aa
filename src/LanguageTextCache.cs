/*
 * Holds the Text list that UIBaseComponent passes to LanguageComponent for localizing a view.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class LanguageTextCache :MonoBehaviour
{
    public List<Text> Texts = new List<Text>();
}
