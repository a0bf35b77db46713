/*
 * Drives the menu scene: its two level buttons, the timing of the alert animation, and the face
 * highlight that follows a moving point over a plane. The constructor builds the menu and steps
 * one frame, after which the drawn buttons can be read from Host.buttonsDrawn. The later tests
 * advance game time with Scenes.Wait and check what changed.
 */
using System.Collections.Generic;
using ProBuilder2.Common;
using UnityEngine;
using Xunit;

// Each job of the menu scene, through the start's scene and the stand-in's frames and clicks.
public class MenuTests
{
    public MenuTests()
    {
        Scenes.Menu();
        Host.Step(Scenes.Frame);
    }

    [Fact]
    public void TheSceneButtonsLoadTheDayAndNightLevels()
    {
        Assert.Equal(new string[] { "Day Scene", "Night Scene" }, Host.buttonsDrawn);
        GameObject menu = Host.objects[0];
        // No button carries this label, so clicking it loads nothing and the scene stays the same.
        Scenes.Click("Dusk Scene");
        Assert.Equal(0, Host.loadedLevel);
        Assert.Same(menu, Host.objects[0]);

        Scenes.Click("Night Scene");
        Assert.Equal(1, Host.loadedLevel);
        // Loading level 1 builds a new scene, so the first object is replaced.
        Assert.NotSame(menu, Host.objects[0]);
        Scenes.Click("Day Scene");
        Assert.Equal(0, Host.loadedLevel);
    }

    [Fact]
    public void TheAlertPlaysOnceEveryOnePlusPauseTimeSeconds()
    {
        Animator alert = BoardTests.Find<Animator>();
        // Seven seconds of game time must hold exactly two plays of the alert.
        Scenes.Wait(7);
        Assert.Equal("PlayOnce", alert.state);
        Assert.Equal(2, alert.plays);
    }

    [Fact]
    public void TheFaceNearestTheWanderingPointIsTheOnlyBlueOne()
    {
        pb_Object plane = BoardTests.Find<pb_Object>();
        Transform point = BoardTests.Find<HighlightNearestFace>().transform;
        HashSet<int> blueFaces = new HashSet<int>();
        for (int step = 0; step < 50; step++)
        {
            Scenes.Wait(0.2f);
            // The point is taken relative to the plane; its height adds the same y term to every
            // face's distance, so it does not change which face is nearest.
            Vector3 local = point.position - plane.transform.position;
            int blue = -1;
            float nearest = float.MaxValue, blueDistance = 0;
            for (int i = 0; i < plane.faces.Length; i++)
            {
                Vector3 centre = Vector3.zero;
                foreach (int v in plane.faces[i].distinctIndices)
                {
                    // Each face has four distinct corners, so adding a quarter of each averages
                    // them; y stays 0.
                    centre.x += plane.vertices[v].x / 4;
                    centre.z += plane.vertices[v].z / 4;
                }
                float distance = Vector3.Distance(local, centre);
                nearest = System.Math.Min(nearest, distance);
                if (plane.faces[i].color.Equals(Color.blue))
                {
                    // A second blue face fails here, so exactly one face may be blue.
                    Assert.Equal(-1, blue);
                    blue = i;
                    blueDistance = distance;
                }
            }
            Assert.NotEqual(-1, blue);
            // The blue face must be at the nearest distance, and a tie with another face still
            // passes.
            Assert.Equal(nearest, blueDistance);
            blueFaces.Add(blue);
        }
        // Over ten seconds the point must have moved the highlight onto more than one face.
        Assert.True(blueFaces.Count > 1);
    }
}
