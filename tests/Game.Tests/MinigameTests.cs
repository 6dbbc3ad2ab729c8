using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

// the Library's three minigames played through the level scene's touches
public class MinigameTests : GameTest
{
	static int Mana { get { return BricksManaCounter.m_Singleton.GetManaAmount(); } }

	static List<T> All<T>() where T : Component
	{
		return Engine.SceneObjects().Select(go => go.GetComponent<T>()).Where(c => c != null).ToList();
	}

	// a touch on that object, picked among the objects of its name as `tap NAME N` does
	static void Tap(GameObject go)
	{
		List<GameObject> same = Engine.SceneObjects().Where(g => g.activeInHierarchy && g.name == go.name).ToList();
		Host.Tap(go.name, same.IndexOf(go) + 1);
	}

	static void WaitFor(System.Func<bool> done)
	{
		for (int i = 0; i < 900; i++)
		{
			if (done())
				return;
			Host.Wait(Host.c_Step);
		}
		Assert.Fail("not done in 30 s");
	}

	static SpriteText RewardText(string name)
	{
		return Host.Shown().Select(go => go.GetComponent<SpriteText>()).Last(t => t != null && t.name == name);
	}

	// waits for a star where a furry launched now meets it in its lane, then launches that furry:
	// furries fly up at 15 a second, stars go left on the top lane and right on the bottom one at 3 a second
	static CatchStarStar LaunchFurryAtStar(bool same_colour)
	{
		CatchStarStar target = null;
		WaitFor(() =>
		{
			foreach (CatchStarStar star in All<CatchStarStar>())
				foreach (CatchStarFurry furry in All<CatchStarFurry>())
				{
					Vector3 s = star.transform.position, f = furry.transform.position;
					float ahead = (s.z - f.z) / 15f * 3f * (s.z > 1f ? 1f : -1f);
					if ((furry.m_BrickType == star.m_Tpe) == same_colour && f.z < -3f && Mathf.Abs(s.x - f.x - ahead) < 0.15f)
					{
						target = star;
						Tap(furry.gameObject);
						return true;
					}
				}
			return false;
		});
		return target;
	}

	[Fact]
	public void CatchStar_FurryLaunchedUnderAStarOfItsColour_CatchesIt()
	{
		Random.seed = 5;
		Host.Load("Level98001");
		CatchStarStar star = LaunchFurryAtStar(true);
		Host.Wait(0.3f);

		// mana = combo 1 x difficulty 1 x money index 1
		Assert.Equal(1, Mana);
		Assert.False(star.renderer.enabled);
		Assert.Equal("+1", RewardText("Mana Reward Amount").Text);
		Assert.Equal("1", Host.Find("Mana").GetComponent<SpriteText>().Text);
		Host.Wait(1f);
		Assert.True(star == null);
		Assert.Equal(3, All<CatchStarFurry>().Count);
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void CatchStar_StarOfAnotherColour_IsNotCaught()
	{
		Random.seed = 5;
		Host.Load("Level98001");

		CatchStarStar star = LaunchFurryAtStar(false);
		float x = star.transform.position.x;
		Host.Wait(1f);

		Assert.Equal(0, Mana);
		Assert.True(star.renderer.enabled);
		Assert.NotEqual(x, star.transform.position.x);
		Assert.Equal(3, All<CatchStarFurry>().Count);
	}

	// the furry that takes a caught star's column, of its colour, passes it while its effect still plays: no second catch
	[Fact]
	public void CatchStar_CaughtStar_IsNotCaughtAgain()
	{
		Random.seed = 5;
		Host.Load("Level98001");
		CatchStarStar star = LaunchFurryAtStar(true);
		Host.Wait(0.3f);
		Assert.Equal(1, Mana);

		CatchStarFurry next = null;
		WaitFor(() => (next = All<CatchStarFurry>().FirstOrDefault(f => f.transform.position.z < -3f &&
			Mathf.Abs(f.transform.position.x - star.transform.position.x) < 0.5f)) != null);
		Assert.Equal(star.m_Tpe, next.m_BrickType);
		Tap(next.gameObject);
		Host.Wait(0.4f);
		Assert.True(star != null);
		Assert.Equal(1, Mana);
	}

	// taps the next star to appear; returns it
	static HeroMinigameStar TapNextHeroStar(bool tap = true)
	{
		List<HeroMinigameStar> before = All<HeroMinigameStar>();
		HeroMinigameStar star = null;
		WaitFor(() => (star = All<HeroMinigameStar>().FirstOrDefault(s => !before.Contains(s))) != null);
		if (tap)
			Tap(star.m_Sprite.gameObject);
		return star;
	}

	[Fact]
	public void Hero_TappedStar_IsEatenByTheFurry()
	{
		Random.seed = 3;
		Host.Load("Level98002");

		HeroMinigameStar star = TapNextHeroStar();
		WaitFor(() => Mana == 1);

		Assert.False(star.m_Sprite.renderer.enabled);
		Assert.Equal("+1", RewardText("Mana Reward Amount").Text);
		Assert.Equal(2, All<HeroMinigameFurry>().Count);
		Host.Wait(1f);
		Assert.Single(All<HeroMinigameFurry>());
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void Hero_Combo_GrowsWithEachStarEaten_AndAVanishedStarResetsIt()
	{
		Random.seed = 3;
		Host.Load("Level98002");
		TapNextHeroStar();
		WaitFor(() => Mana == 1);
		Assert.DoesNotContain(Host.Shown(), go => go.name == "Mana Reward Combo");

		TapNextHeroStar();
		WaitFor(() => Mana == 2);
		Assert.Equal("Combo x2", RewardText("Mana Reward Combo").Text);

		// a star left alone: 0.3 s to grow, its stay time (2 s), 0.3 s to fade
		HeroMinigameStar left = TapNextHeroStar(false);
		Host.Wait(2.4f);
		Assert.True(left != null);
		Host.Wait(0.4f);
		Assert.True(left == null);

		TapNextHeroStar();
		WaitFor(() => Mana == 3);
		Assert.DoesNotContain(Host.Shown(), go => go.name == "Mana Reward Combo");
	}

	static Mach3MinigameStar[] SameColourNeighbours(Mach3MinigameStar star)
	{
		return All<Mach3MinigameStar>().Where(s => s.m_Tpe == star.m_Tpe &&
			Mathf.Abs((s.transform.position - star.transform.position).magnitude - Mach3MinigameStarsManager.c_PointSize) < 0.01f).ToArray();
	}

	[Fact]
	public void Mach3_TappedStar_TakesItsGroup_TheColumnsRefill_TimeUpEndsTheLevel()
	{
		Random.seed = 1;
		Host.Load("Level98003");
		Host.Wait(5f);
		Assert.Equal(9, All<Mach3MinigameStar>().Count);
		// no restart: the button stays hidden and off after the board's show
		Assert.False(Host.Find("Restart").GetComponent<UIButton>().controlIsEnabled);
		Assert.DoesNotContain(Host.Shown(), go => go.name == "Restart");

		// the group: the tapped star and its same-coloured neighbours, theirs, ...; mana = n/2 + (n-1)/3
		Mach3MinigameStar star = All<Mach3MinigameStar>().First(s => SameColourNeighbours(s).Length > 0);
		List<Mach3MinigameStar> group = new List<Mach3MinigameStar> { star };
		for (int i = 0; i < group.Count; i++)
			group.AddRange(SameColourNeighbours(group[i]).Except(group).ToList());
		Tap(star.m_Sprite.gameObject);

		int n = group.Count;
		Assert.Equal(group.OrderBy(s => s.GetHashCode()), All<Mach3MinigameStar>().Where(s => s.IsCollected()).OrderBy(s => s.GetHashCode()));
		Assert.Equal(n / 2 + (n - 1) / 3, Mana);

		// the stars above fall into the holes, new ones fill the columns from the top
		Host.Wait(1.5f);
		List<Mach3MinigameStar> board = All<Mach3MinigameStar>();
		Assert.Equal(9, board.Count);
		Assert.All(board, s => Assert.True(s.IsIdle()));
		Assert.Equal(9, board.Select(s => s.transform.position).Distinct().Count());

		Host.Wait(60f);
		Assert.Equal("0:00", Host.Find("Time").GetComponent<SpriteText>().Text);
		Assert.Equal(1, GameSaveManager.GetPointer().GetIntToSave(GameSaveManager.ESavedIntsTypes.DefeatsInARow));
		Assert.Equal(n / 2 + (n - 1) / 3, Mana);

		// behind the time-up panel a tap takes nothing; continue grants the "+N" the panel shows
		Tap(All<Mach3MinigameStar>().First(s => SameColourNeighbours(s).Length > 0).m_Sprite.gameObject);
		Host.Wait(1f);
		Assert.Equal(n / 2 + (n - 1) / 3, Mana);
		Assert.Equal("+" + Mana, Host.Find("Time Up Award Amount").GetComponent<SpriteText>().Text);
		Host.Tap("Time Up Continue");
		Assert.Equal(n / 2 + (n - 1) / 3, GameSaveManager.GetPointer().GetIntToSave(GameSaveManager.ESavedIntsTypes.ManaAmount));
		Assert.Empty(Engine.Exceptions);
	}

	[Fact]
	public void Mach3_TapWhileStarsFall_IsNotTaken()
	{
		Random.seed = 1;
		Host.Load("Level98003");
		Host.Wait(3f);
		Mach3MinigameStar star = All<Mach3MinigameStar>().First(s => !s.IsIdle());
		Tap(star.m_Sprite.gameObject);

		Assert.DoesNotContain(All<Mach3MinigameStar>(), s => s.IsCollected());
		Assert.Equal(0, Mana);
	}
}
