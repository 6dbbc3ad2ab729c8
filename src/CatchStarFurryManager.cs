/*
 * Keeps a set number of furries standing on spawn places and replaces each one that flies off.
 * StartGame copies the spawn positions into a free list and creates the starting furries. A launch
 * returns the furry's position to that list, and reaching the border removes the furry from the
 * live list and creates a new one at a random free place. Flying furries stay in the live list
 * until they reach the border, so they count when the next type is chosen.
 */
using UnityEngine;
using System.Collections.Generic;

public class CatchStarFurryManager : MonoBehaviour
{
    private int m_NumSimultanousFurries;
    private int m_NumDifferentFurries;

    public Transform[] m_PossibleFurriesPlaces;
    public CatchStarFurry m_GreenFurryPrefab;
    public CatchStarFurry m_RedFurryPrefab;
    public CatchStarFurry m_BlueFurryPrefab;

    private List<Vector3> m_FreePlacesList = new List<Vector3>(10);
    private List<CatchStarFurry> m_CreatedFurries = new List<CatchStarFurry>(10);

    public static CatchStarFurryManager m_Singleton = null;

	void Awake()
	{
		m_Singleton = this;
	}

	void OnDestroy()
	{
		m_Singleton = null;
	}

    public int NumDifferentFurries { get { return m_NumDifferentFurries; } }

    /// <summary>
    /// The furry count must not exceed the spawn places, since each creation takes one free place.
    /// </summary>
    public void StartGame(int num_simultanous_furries, int num_different_furries)
    {
        m_NumSimultanousFurries = num_simultanous_furries;
        m_NumDifferentFurries = num_different_furries;

        m_FreePlacesList.Clear();
        for (int i = 0; i < m_PossibleFurriesPlaces.Length; i++)
            m_FreePlacesList.Add(m_PossibleFurriesPlaces[i].transform.position);

        for (int i = 0; i < num_simultanous_furries; i++)
            CreateFurry();
    }

    public BricksBrick.EBrickTypes GetRandomFurryType()
    {
        // Integer Random.Range excludes the upper bound, so with 2 types only GREEN or RED can
        // come out.
        int rnd = Random.Range(0, m_NumDifferentFurries);
        if (rnd == 0)
            return BricksBrick.EBrickTypes.GREEN;
        if (rnd == 1)
            return BricksBrick.EBrickTypes.RED;
        if (rnd == 2)
            return BricksBrick.EBrickTypes.BLUE;

        return BricksBrick.EBrickTypes.GREEN;
    }

    /// <summary>
    /// The tutorial is told a universal cannon fired. The freed position is where the furry stood,
    /// since it has not moved yet at launch.
    /// </summary>
    public void OnFurryLaunched(CatchStarFurry furry)
	{
         if (BricksGameModeManager.m_Singleton.Tutorial != null)
         {
             BricksGameModeManager.m_Singleton.Tutorial.OnCannonFired(CannonBase.EShootOrientation.UNIVERSAL, 0);
         }

        m_FreePlacesList.Add(furry.transform.position);
	}


    /// <summary>
    /// Makes sure each active type is present before choosing at random: green first, then red if
    /// at least 2 types, then blue if at least 3. Example: 3 types with a green and a red alive
    /// gives blue; with one of each alive the type is random.
    /// </summary>
    private void CreateFurry()
    {
        int num_greens = 0;
        int num_reds = 0;
        int num_blues = 0;

        for (int i = 0; i < m_CreatedFurries.Count; i++)
        {
            if (m_CreatedFurries[i].m_BrickType == BricksBrick.EBrickTypes.GREEN)
                num_greens++;
            if (m_CreatedFurries[i].m_BrickType == BricksBrick.EBrickTypes.RED)
                num_reds++;
            if (m_CreatedFurries[i].m_BrickType == BricksBrick.EBrickTypes.BLUE)
                num_blues++;
        }

        if (num_greens == 0)
        {
            CreateFurry(BricksBrick.EBrickTypes.GREEN);
            return;
        }

        if (num_reds == 0 && m_NumDifferentFurries >= 2)
        {
            CreateFurry(BricksBrick.EBrickTypes.RED);
            return;
        }

        if (num_blues == 0 && m_NumDifferentFurries >= 3)
        {
            CreateFurry(BricksBrick.EBrickTypes.BLUE);
            return;
        }

        CreateFurry(GetRandomFurryType());
	}

    private void CreateFurry(BricksBrick.EBrickTypes tpe)
    {
        CatchStarFurry prefab = GetFurryPrefab(tpe);

        // Needs at least one free place. The chosen place leaves the list, so no other furry is
        // put there until this one is launched.
        int rnd_furry_place_idx = Random.Range(0, m_FreePlacesList.Count);
        CatchStarFurry new_furry = (CatchStarFurry)Instantiate(prefab, m_FreePlacesList[rnd_furry_place_idx], Quaternion.identity);
        m_FreePlacesList.RemoveAt(rnd_furry_place_idx);

        m_CreatedFurries.Add(new_furry);
    }

    /// <summary>
    /// With 3 furries this is index 1; the list must not be empty.
    /// </summary>
    public Transform GetMiddleFurryPosition()
    {
        return m_CreatedFurries[m_CreatedFurries.Count / 2].transform;
    }

    private CatchStarFurry GetFurryPrefab(BricksBrick.EBrickTypes tpe)
    {
        if (tpe == BricksBrick.EBrickTypes.GREEN)
            return m_GreenFurryPrefab;
        if (tpe == BricksBrick.EBrickTypes.RED)
            return m_RedFurryPrefab;
        if (tpe == BricksBrick.EBrickTypes.BLUE)
            return m_BlueFurryPrefab;

        return m_GreenFurryPrefab;
    }

    public void OnFurryReachedBorder(CatchStarFurry furry)
    {
        m_CreatedFurries.Remove(furry);
        CreateFurry();
    }

}
