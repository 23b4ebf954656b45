// Part of the host that plays the Unity player's part: the map scene ("Map").
using UnityEngine;
using UnityEngine.EventSystems;

public static class MapScene
{
    public static void Build()
    {
        var canvas = Make.Scene();
        canvas.parent.gameObject.AddComponent<PhysicsRaycaster>();
        Piece(-3.5f, new Color(0.3f, 0.7f, 0.3f), "city_park");
        Piece(3.5f, new Color(0.3f, 0.5f, 0.9f), "city_center");
        Make.Button("MapBack", canvas, -560, 290, () => ScenesManager.instance.LoadPreviousScene());
    }

    // A map piece is a 3D mesh the physics raycaster hits, so it has a box collider.
    static void Piece(float x, Color color, string analyticsName)
    {
        var go = Make.Obj("MapPiece", null, x, 0);
        go.transform.localScale = new Vector3(5, 4, 1);
        go.AddComponent<MeshRenderer>().material.color = color;
        go.AddComponent<BoxCollider>();
        Prefabs.Sound(go);
        Make.Add<MapPieceButton>(go, ("locationName", "City"), ("locationNameAnalytics", analyticsName));
    }
}
