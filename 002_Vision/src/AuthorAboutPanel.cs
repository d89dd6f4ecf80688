/*
 * Shows the current project's author details in an about panel. Start hooks the Close button to
 * SetOff and starts a coroutine that polls once per frame end until ProjectManagerUtility.Current
 * is set. It then copies the author's name, website, email and description into the four Text
 * fields. Two frame ends later it sizes the scroll container to the description's height.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Vision.Manager;

public class AuthorAboutPanel : VisionPanel<AuthorAboutPanel>
{

    [SerializeField]
    Text author, Website, Email, Description;
    [SerializeField]
    RectTransform containner;
    [SerializeField]
    private Button Close;

    protected override void Start()
    {
        StartCoroutine(WaitProjectAndInitializeAuthorInfo());
        Close?.onClick.AddListener( ()=> { SetOff(); });
    }

    private IEnumerator WaitProjectAndInitializeAuthorInfo()
    {
        // One frame passes before polling begins. If no project is ever set, the loop keeps
        // waiting and the texts stay unfilled.
        yield return null;

        while (ProjectManagerUtility.Current == null)
        {
            yield return new WaitForEndOfFrame();
        }
        var proj = ProjectManagerUtility.Current;
        var auinfo = proj.Author;
        author.text = auinfo.Name;
        Website.text = auinfo.WebSite;
        Email.text = auinfo.Email;
        Description.text = auinfo.Description;
        // These two frame ends give the UI time to update the Description rect before its height
        // is read below.
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();
        // Only the height is copied and the width is kept. For example, a description rect 320
        // high makes the container 320 high, and it is then moved back to the origin.
        var size = containner.sizeDelta;
        size.y = Description.rectTransform.sizeDelta.y;
        containner.sizeDelta = size;
        containner.anchoredPosition = Vector2.zero;
    }
}
