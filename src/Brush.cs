/*
 * Paint tool button. Selecting it logs an analytics click, resets its sibling tools, and rotates
 * and highlights its own icon. It then switches MagicPaint into the mode given by drawMode with
 * its brush texture and records itself as PaintDepartment's last brush. Pixel-based modes read the
 * brush texture once in Start.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public class Brush : MonoBehaviour {
    public DrawMode drawMode;
    public Texture2D brush;
    public string paintToolName;
    public AudioClip audioClip;

    byte[] _pixels;
    MagicPaint _magicPaint;
    public SpriteRenderer selection;
    /// <summary>
    /// Tint used while the tool is selected; _deactive is the tint that Reset restores.
    /// </summary>
    private Color _active = new Color(253f / 255f, 1f, 118f / 255f);
    private Color _deactive = new Color(81f / 255f, 77f / 255f, 141f / 255f);
    private Transform _selectionTransform;
    void Awake()
    {
        _magicPaint = FindObjectOfType<MagicPaint>();
        _selectionTransform = selection.gameObject.transform;
    }

    void Start()
    {
        // The tools that take brush pixels (CustomPattern, Rail, Sand) pre-read them here.
        if (drawMode == DrawMode.Rail || drawMode == DrawMode.CustomPattern || drawMode == DrawMode.Sand)
        {
            _pixels = _magicPaint.PreReadTex(brush);
        }
    }

    public void UseBrush()
    {
        UseBrush(true);
    }

    /// <summary>
    /// The no-argument overload always sends the event; passing false reselects a tool without
    /// logging a click.
    /// </summary>
    public void UseBrush(bool sendAnalyticsEvent){
        if (sendAnalyticsEvent)
        {
            var eventParams = new Dictionary<string, object>();
            eventParams.Add("name",paintToolName);
            AnalyticsManager.instance.SendEvent("paintTool/click", eventParams);
        }
        // BroadcastMessage calls Reset on every sibling, including this one, so it has to run
        // before this tool's own rotation and highlight, which it would otherwise undo.
        transform.parent.BroadcastMessage("Reset", drawMode);
        transform.Find("Tool").rotation = Quaternion.Euler(0f, 0f, 30f);
        _selectionTransform.rotation = Quaternion.Euler(0f,0f,30f);
        selection.color = _active;
        switch (drawMode)
        {
            case DrawMode.CustomBrush:
                _magicPaint.UseBrush(brush);
                break;
            case DrawMode.CustomBrushPaster:
                _magicPaint.UsePaster(brush,true);
                break;
            case DrawMode.CustomPattern:
                // Pattern, Rail and Sand reuse the pixels read in Start, with 20 as the second
                // argument.
                _magicPaint.UsePattern(_pixels, 20, null,null);
                break;
            case DrawMode.Pencil:
                _magicPaint.UsePencil(5);
                break;
            case DrawMode.Rail:
                _magicPaint.UseRail(_pixels, 20, null,null);
                break;
            case DrawMode.Rainbow:
                _magicPaint.UseRainbow(brush, null,null);
                break;
            case DrawMode.Sand:
                _magicPaint.UseSand(_pixels, 20, null,null);
                break;
            case DrawMode.Spray:
                _magicPaint.UseSpray(brush);
                break;
            case DrawMode.Scatter:
                _magicPaint.UseScatter(brush,null,null);
                break;
            // Any other mode falls back to spray.
            default:
                _magicPaint.UseSpray(brush);
                break;
        }
        if(audioClip != null)
            _magicPaint.SetAudio(audioClip);
        PaintDepartment.instance.lastBrush = this;
    }


    /// <summary>
    /// Target of the parent's broadcast. Whatever mode is passed, it returns the icon and selection
    /// to zero rotation and the inactive tint.
    /// </summary>
    void Reset(DrawMode mode){
        transform.Find("Tool").rotation = Quaternion.Euler(0f, 0f, 0f);
        _selectionTransform.rotation = Quaternion.Euler(0f, 0f, 0f);
        selection.color = _deactive;
    }
}
