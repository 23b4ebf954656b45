/*
 * Colour swatch that, when clicked, reads its Sticker child's colour, sets it on MagicPaint and
 * tints every object tagged Color with it. Where such an object's parent has a Pattern child, the
 * pattern turns gray over white and white otherwise, so it stays visible. Siblings then drop their
 * highlight through a broadcast Reset before this swatch lights up and plays its sound.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class ColorPickElement : MonoBehaviour , IPointerClickHandler {

    MagicPaint m_MagicPaint;
    public SpriteRenderer selection;
    private Color _active = new Color(253f / 255f, 1f, 118f / 255f);
    private Color _deactive = new Color(54f / 255f, 81f/255f, 111f/255f);
    private Color _gray = new Color(180f / 255f, 180f / 255f, 180f / 255f);
    private Color _white = new Color(255f / 255f, 255f / 255f, 255f / 255f);
    void Start()
    {
        m_MagicPaint = FindObjectOfType<MagicPaint>();
    }


    public void OnPointerClick(PointerEventData data)
    {
        Color color = transform.Find("Sticker").GetComponent<SpriteRenderer>().color;
        m_MagicPaint.SetColor(color);
        var colors = GameObject.FindGameObjectsWithTag("Color");
        for (int i = 0; i < colors.Length; i++)
        {
            colors[i].GetComponent<SpriteRenderer>().color = color;
            // A Color object that is its parent's only child has no Pattern sibling, so the lookup
            // is skipped.
            if (colors[i].transform.parent.childCount > 1)
            {
                var pattern = colors[i].transform.parent.Find("Pattern").gameObject;
                if (color == _white)
                {
                    pattern.GetComponent<SpriteRenderer>().color = _gray;
                }
                else
                {
                    pattern.GetComponent<SpriteRenderer>().color = _white;
                }
            }
        }
        transform.parent.BroadcastMessage("Reset", color);
        selection.color = _active;
        GetComponent<Sound>().PlaySound();
    }


    void Reset(Color color){
        selection.color = _deactive;
    }
}
