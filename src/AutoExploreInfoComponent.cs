/*
 * Shows a rolling console of the latest three messages and a pulsing state label. PrintWithRefresh
 * and ClearMsg edit textBuffer. RefreshConsole then joins the buffer, renders it as HTML into
 * goConsole, and resizes the scroll collider from the reported row count.
 */
using UnityEngine;
using System.Collections.Generic;

public class AutoExploreInfoComponent : MonoBehaviour
{
    public UILabel  lblAutoExploreState;
    public GameObject goConsole;
    public GameObject hyperLinkUnderLinePrefab;
    public UIBoxColliderPosUpdate colliderUpdater;
    /// <summary>
    /// Holds at most three messages, oldest first; a fourth one pushes index 0 out.
    /// </summary>
    private List<string> textBuffer = new List<string>();
    // Use this for initialization
    void Start () 
    {
        colliderUpdater.Init();
        // Fades the state label toward alpha 0.3 over 0.5 seconds, and PingPong keeps it going
        // back and forth.
        TweenAlpha twAlpha = TweenAlpha.Begin(lblAutoExploreState.gameObject, 0.5f, 0.3f);
        twAlpha.method = UITweener.Method.Linear;
        twAlpha.style = UITweener.Style.PingPong;
    }

    public void PrintWithRefresh(string msg)
    {
        textBuffer.Add(msg);
        if(textBuffer.Count > 3)
        {
            textBuffer.RemoveAt(0);
        }
        RefreshConsole();
    }

    public void ClearMsg()
    {
        textBuffer.Clear();
        RefreshConsole();
    }

    private string GetConsoleContent()
    {
        string cont = string.Empty;
        for (int i = 0; i < textBuffer.Count; i++)
        {
            // Messages are joined with no separator, so any separation has to come from the
            // messages themselves.
            cont += textBuffer[i];
        }
        return cont;
    }
    private void RefreshConsole()
    {
        string cont = GetConsoleContent();

        UIFont font = GameApp.GetLocalization().ReferenceFont;

        float fontSize = 18.0f;

        HtmlContent hc =
               HtmlComponent.CreateHtml(goConsole,
                                        hyperLinkUnderLinePrefab,
                                        cont,
                                        300,
                                        new Vector3(fontSize, fontSize, 1.0f),
                                        font);
        Debuger.Log("Show msg : " + hc.ShowContent + "Show msg row count : " + hc.RowCount);
        // Each row is fontSize plus the vertical spacing scaled from font.size to 18. For example,
        // spacing 4 on a size-24 font gives 18 + 3 = 21 per row, so 2 rows give 42.
        colliderUpdater.ScollerUpdate(hc.RowCount * (fontSize +  font.verticalSpacing * fontSize / font.size));
    }

}
