/*
 * Checks the Map scene reached by Race from the Garage. A map piece tints its material orange
 * while the pointer is over it and restores it on exit, and tapping it saves the location and
 * loads the City.
 */
using UnityEngine;
using Xunit;

public class MapTests : GarageGame
{
    [Fact]
    public void AMapPieceLightsUnderTheFingerAndTakesTheCarToItsLocation()
    {
        ToGarage();
        Run("tap Race", "wait 3");
        Assert.Equal("Map", Scene);
        var piece = Find("MapPiece").GetComponent<MapPieceButton>();
        var material = piece.GetComponent<MeshRenderer>().material;
        var color = material.color;
        // The handlers are called directly with a null event, so they pass only if they never read
        // its data.
        piece.OnPointerEnter(null);
        Assert.Equal(new Color(1f, 0.611f, 0.196f), material.color);
        piece.OnPointerExit(null);
        Assert.Equal(color, material.color);

        var log = Run("tap MapPiece 2", "wait 1");
        Assert.Contains("Analytics: loaction/click {locationName: city_center}", log);
        Assert.Equal("City", BookStore.UserPreferences.instance.currentGameLocation);
        Assert.Equal("city_center", BookStore.UserPreferences.instance.currentGameLocationKey);
        Assert.Equal("City", Scene);
        Assert.DoesNotContain("Error:", Log);
    }
}
