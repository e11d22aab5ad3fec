/*
 * Serializable groupings of UI references, so the Inspector can assign each button with its label,
 * the four game buttons, the info texts and the panels as nested fields.
 */
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public struct UIGameButton
{
    public Button button;
    public Text text;
}

[System.Serializable]
public struct UIGameButtons
{
    public UIGameButton smilzo;
    public UIGameButton ciccio;
    public UIGameButton tower;
    public UIGameButton nextWave;
}

[System.Serializable]
public struct UIGameInfos
{
    public Text score;
    public Text hp;
    public Text cash;
    public Text wave;
}

[System.Serializable]
public struct UIGamePanels
{
    public RectTransform main;
    public RectTransform highscorePanel;
    public RectTransform game;   
    public RectTransform confirm;
}
