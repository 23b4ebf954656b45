/*
 * Singleton sticker department that caches the scene's StickerPlatforms at Awake and finds one by
 * stickerType for each sticker.
 */
using UnityEngine;

/// <summary>
/// Sticker department controller.
/// </summary>
public class StickerDepartment : DepartmentBase
{
    private StickerPlatform[] _stickerPlatforms;

    public Texture2D defaultTexture;

    public static StickerDepartment instance;

    private void Awake() 
    {
        instance = this;

        FindStickerPlatforms();
    }

    public override void PrepareCar()
    {
        // Entering the department sets the default texture as MagicPaint's paster.
        PaintDepartment.instance.magicPaint.UsePaster(defaultTexture, false);
    }

    public StickerPlatform GetStickerPlatform(string stickerType)
    {
        for (int i = 0, length = _stickerPlatforms.Length; i < length; i++) {
            if (_stickerPlatforms[i].stickerType.Equals(stickerType)) {
                return _stickerPlatforms[i];
            }
        }

        return null;
    }

    private void FindStickerPlatforms()
    {
        // Only platforms that are active at Awake are found.
        _stickerPlatforms = FindObjectsOfType<StickerPlatform>();
    }
}
