/*
 * Checks that a done flag saved into a fresh temporary data folder is read back by Load into a new
 * Gamestate.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class SaveTests {
	[Fact]
	public void SavedProgressLoadsBack() {
		Host.DataPath = Path.Combine(Path.GetTempPath(), "sigil-tests-" + Path.GetRandomFileName());
		SaveLoad.savedGame = new Gamestate();
		SaveLoad.savedGame.setDone(1, 2, true);
		SaveLoad.Save();
		SaveLoad.savedGame = new Gamestate();
		SaveLoad.Load();
		Assert.True(SaveLoad.savedGame.getDone(1, 2));
	}
}
