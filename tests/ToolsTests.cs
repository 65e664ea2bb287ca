/*
 * Checks the smaller tools: the debug menu and its FPS toggle, the path renderer's ribbon mesh,
 * the position history and its alternation test, the HUD lives icons, the alpha pulse of flashing
 * and flickering graphics, and a selectable image's colours. Most tests build a lone object in the
 * scene and step it frame by frame with Host.RunFrame.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ToolsTests : GameTest
{
	[Fact]
	public void DebugMenu_HeldDOrFiveTouches_ShowsTheGameAndToggleFPS()
	{
		startGame();
		// One frame of d shows only the Debug button; the details wait for its click.
		string screen = steps("1 d");
		Assert.Contains("GUI: Debug", screen);
		Assert.DoesNotContain("GUI: Width", screen);
		screen = steps("click Debug");
		foreach(string shown in new[] { "GUI: Width: 1920", "GUI: Height: 1080", "GUI: touchCount: 0", "GUI: ToggleFPS",
			"GUI: Score: 0 / Lives: 3 / State: Play / StateTime:", "/ Wave: 1", "GUI: Asteroids L/M/S: 1/0/0" })
		{
			Assert.Contains(shown, screen);
		}
		// Each click flips the FPS display.
		Assert.Contains("FPS: FPS", steps("click ToggleFPS"));
		Assert.DoesNotContain("FPS: FPS", steps("click ToggleFPS"));
		// Holding d again closes the whole menu.
		Assert.DoesNotContain("GUI:", steps("1 d"));

		// Five touches stay held across steps. The menu opens after more than 295 frames and no
		// more than 305.
		Host.touchCount = 5;
		Assert.DoesNotContain("GUI:", steps("295"));
		Assert.Contains("GUI: Debug", steps("10"));
	}

	[Fact]
	public void PathRenderer_BuildsTheRibbonMesh_OnTheUpdateAfterSetPoints()
	{
		PathRendererScript path = new GameObject("Path").AddComponent<PathRendererScript>();
		path.gameObject.AddComponent<MeshFilter>();
		Host.RunFrame();
		List<Vector3> points = new List<Vector3> { new Vector3(0, 0, 0), new Vector3(0, 0, 10), new Vector3(10, 0, 10) };
		path.SetPoints(points);
		// The same mesh object is checked after each rebuild, so the renderer refills it in place.
		Mesh mesh = path.m_meshFilter.mesh;
		// SetPoints only stores the points; the mesh is built on the next update.
		Assert.Empty(mesh.vertices);
		Host.RunFrame();
		Assert.Equal((2 + 3) * 4, mesh.vertices.Length);	// 2 quads and 3 joint quads
		Assert.Equal((2 + 3) * 6, mesh.triangles.Length);
		Assert.Equal((2 + 3) * 4, mesh.uv.Length);
		// The first segment runs along z from the origin. Its corners sit 10 either side of it on
		// x: -10 at the start and +10 at the far end.
		Assert.Equal(new Vector3(-10, 0, 0), mesh.vertices[0]);
		Assert.Equal(new Vector3(10, 0, 10), mesh.vertices[3]);
		// The third quad uses vertices 8 to 11, so its indices start at 2 × 6 = 12. uv[11] is its
		// last corner.
		Assert.Equal(new[] { 8, 10, 9, 10, 11, 9 }, mesh.triangles.Skip(12).Take(6));
		Assert.Equal(new Vector2(1, 1), mesh.uv[11]);

		points.RemoveAt(2);	// the caller refills its own list and sets it again
		path.SetPoints(points);
		Host.RunFrame();
		// Two points give one segment and two joints, or 12 vertices.
		Assert.Equal((1 + 2) * 4, mesh.vertices.Length);

		// One point has no segment, which leaves the mesh empty.
		path.SetPoints(new List<Vector3> { Vector3.zero });
		Host.RunFrame();
		Assert.Empty(mesh.vertices);
	}

	[Fact]
	public void DataLogger_KeepsFivePositions_DumpsNewestFirst_DetectsFourAlternations()
	{
		DataLogger logger = new DataLogger();
		// Six adds into five slots push out the 9. The kept x values 1, -1, 1, -1, 1 change sign
		// four times, while y stays at 1.
		foreach(float x in new[] { 9f, 1, -1, 1, -1, 1 })
		{
			logger.addItem(new Vector3(x, 1, 0));
		}
		Assert.True(logger.detectAlternatingXPositionPolarity());
		Assert.False(logger.detectAlternatingYPositionPolarity());
		// The newest x repeats 1, which breaks the run.
		logger.addItem(new Vector3(1, -1, 0));
		Assert.False(logger.detectAlternatingXPositionPolarity());

		StringWriter log = new StringWriter();
		TextWriter stderr = System.Console.Error;
		// dumpHistory writes to standard error, so the test captures that stream and restores it
		// after.
		System.Console.SetError(log);
		logger.dumpHistory();
		System.Console.SetError(stderr);
		Assert.Equal("(1.0, -1.0, 0.0)\n(1.0, 1.0, 0.0)\n(-1.0, 1.0, 0.0)\n(1.0, 1.0, 0.0)\n(-1.0, 1.0, 0.0)\n", log.ToString().Replace("\r", ""));

		// After reset, the five y values 1, -1, 1, -1, 1 alternate again.
		logger.reset();
		logger.addItem(new Vector3(0, 1, 0));
		foreach(float y in new[] { -1f, 1, -1, 1 })
		{
			logger.addItem(new Vector3(0, y, 0));
		}
		Assert.True(logger.detectAlternatingYPositionPolarity());
	}

	[Fact]
	public void HUDLives_OneIconALife_AtMostTheAllocated_SpacedByTheOffset()
	{
		HUDLives lives = m_gameManager.HUD.hudLives;
		// Five LifeIcon objects are allocated, taken in scene order.
		GameObject[] icons = Host.SceneObjects.Where(o => o.name.StartsWith("LifeIcon")).ToArray();
		lives.setNumberLives(2);
		Assert.Equal(new[] { true, true, false, false, false }, icons.Select(i => i.activeSelf));
		// Nine lives still light only the five icons.
		lives.setNumberLives(9);
		Assert.All(icons, i => Assert.True(i.activeSelf));

		lives.k_xOffset = 25;
		// The offset takes effect on the next frame, not on assignment.
		Host.RunFrame();
		Assert.Equal(25, icons[3].transform.localPosition.x - icons[2].transform.localPosition.x, 0.001f);
	}

	[Fact]
	public void FlashingAndFlickering_PulseTheAlphaWithinTheirBounds()
	{
		Text text = new GameObject("Flashing").AddComponent<Text>();
		FlashingScript flashing = text.gameObject.AddComponent<FlashingScript>();
		flashing.minimumBrightness = 0.2f;
		flashing.maximumBrightness = 0.8f;
		SpriteRenderer sprite = new GameObject("Flickering").AddComponent<SpriteRenderer>();
		FlickeringSpriteScript flickering = sprite.gameObject.AddComponent<FlickeringSpriteScript>();
		flickering.minimumBrightness = 0.3f;
		flickering.maximumBrightness = 0.6f;

		List<float> flickers = new List<float>();
		// Flashing runs a sine over 60 frames, mapped onto its brightness range: frame 15 is the
		// top and frame 45 the bottom.
		for(int frame = 1; frame <= 45; frame++)
		{
			Host.RunFrame();
			flickers.Add(sprite.color.a);
			if(frame == 15)
			{
				Assert.Equal(0.8f, text.color.a, 0.001f);	// the top of the sine wave
			}
		}
		Assert.Equal(0.2f, text.color.a, 0.001f);	// its bottom
		Assert.All(flickers, a => Assert.InRange(a, 0.3f, 0.6f));
		// Flickering stays in its range but changes from frame to frame, giving more than ten
		// distinct values in 45 frames.
		Assert.True(flickers.Distinct().Count() > 10);
	}

	[Fact]
	public void SelectableUIImage_TakesTheSelectedOrDeselectedColour()
	{
		SelectableUIImageScript selectable = new GameObject("Selectable").AddComponent<SelectableUIImageScript>();
		Image image = selectable.GetComponent<Image>();
		// The Image read above sits on the same object, and each call sets its colour.
		selectable.deselect();
		Assert.Equal(selectable.deselectedColor, image.color);
		selectable.select();
		Assert.Equal(selectable.selectedColor, image.color);
	}
}
