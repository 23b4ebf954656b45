/*
 * Singleton paint department that passes texture, particle and brush calls to its MagicPaint and
 * toggles the paint mesh.
 */
using UnityEngine;

/// <summary>
/// Painting department controller.
/// </summary>
public class PaintDepartment : DepartmentBase
{
    public Brush lastBrush;

    public GameObject paintCarMesh;
    public MagicPaint magicPaint;

    public static PaintDepartment instance;

    private void Awake()
    {
        instance = this;
    }

    public override void PrepareCar()
    {
        // Re-applies the last used brush with false whenever this department is entered.
        lastBrush.UseBrush(false);

        base.PrepareCar();
    }

    public override void DeactivateObjects()
    {
        ClearParticles();
        base.DeactivateObjects();
    }

    public void SetActivePaint(bool value)
    {
        // Particles are cleared before the mesh is hidden, and showing the mesh again does not
        // restore them.
        if (!value) {
            ClearParticles();
        }

        paintCarMesh.SetActive(value);
    }

    public void SetPaintTexture(Texture2D texture2D)
    {
        magicPaint.SetPaintTexture(texture2D);
    }

    public void ClearPaintTexture()
    {
        magicPaint.Clear();
    }

    public void ClearParticles()
    {
        magicPaint.SetParticle(null);
    }

    private void OnDestroy()
    {
        ClearPaintTexture();
    }
}
