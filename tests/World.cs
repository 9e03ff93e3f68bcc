/*
 * Each test builds the world with the example's own scenes, as the start does, from empty saved
 * preferences, and runs it with the stand-in's driver. The world is static, so tests run one at a
 * time.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class World : IDisposable {

	protected static IxdalioPSGameController Game { get { return IxdalioPSGameController.instance; } }
	protected static IxdalioPSPlayer Plane { get { return IxdalioPSPlayer.instance; } }
	protected static Rigidbody2D Body { get { return Plane.cacheRB; } }

	protected World () {
		Application.Quit();
		PlayerPrefs.DeleteAll();
		Scenes.Register();
		Scenes.Menu();
		Engine.Frame();
	}

	public void Dispose () {
		Application.Quit();
	}

	protected static T[] All<T> () where T : Object {
		return Object.FindObjectsOfType(typeof(T)).Cast<T>().ToArray();
	}

	protected static Transform Find ( string name ) {
		return All<Transform>().First(t => t.gameObject.name == name);
	}

	protected static ParticleSystem Effect ( int index ) {
		return IxdalioPSFXController.instance.transform.GetChild(index).GetComponent<ParticleSystem>();
	}

	protected static void Click ( int level ) {
		All<IxdalioPSLevelButton>().First(b => b.levelToLoad == level).Click();
	}

	protected static void Load ( int level ) {
		Game.Mode("Select");
		Engine.Run(0.1f);
		Click(level);
		Engine.Run(2);
	}

	// The example's press and release: the key changes, then a frame runs.
	protected static void Key ( bool down ) {
		if( down ) Engine.Press(); else Engine.Release();
		Engine.Frame();
	}

	// Turns of press, wait 0.3, release, wait 0.5: the route through the example's levels.
	protected static void Fly ( int turns ) {
		for( int i = 0; i < turns; i++ ) {
			Key(true);
			Engine.Run(0.3f);
			Key(false);
			Engine.Run(0.5f);
		}
	}

	protected static void Dive () {
		Key(true);
		Key(false);
	}

	protected static bool RunUntil ( Func<bool> done, float seconds ) {
		for( int i = 0; i < seconds * 100; i++ ) {
			if( done() ) return true;
			Engine.Frame();
		}
		return done();
	}
}
