/*
 * Holds two hard-coded formation presets, high and low, and moves them to and from a binary preset
 * file through Octets. initData always resets both presets first. SaveData then serializes high
 * followed by low, and LoadData hands the file path to a loader whose callback, OnLoaded, reads
 * them back in that same order over the defaults. Each loaded grid is written into the array that
 * initData attached, so initData must run before any read. GetArmyData exposes only the high
 * preset, and ARMY_POSITION is a fixed table of twelve slot positions.
 */
using UnityEngine;
using System.IO;
using cfg;
using global::Share;

public class ArmyUtils
{
    private const float ARMY_INTERVAL_HOR = 18.0f;

    private const float ARMY_INTERVAL_VER = 18.0f;

    private const float ARMY_Z_START = -50.0f;

	/// <summary>
	/// This is a struct, so a copy carries its own scalar fields, but btBattleArray is a reference
	/// and every copy shares one grid.
	/// </summary>
	public struct ARMY_DATA
	{
		public int iNumRow;
		public int iNumCol;
		/// <summary>
		/// Indexed [row, column] with iNumRow by iNumCol entries; serialization relies on the array
		/// being at least that size.
		/// </summary>
		public byte[, ] btBattleArray;

		public float fSpaceVer;
		public float fSpaceHor;

		public float fErrorX;
		public float fErrorZ;
		public float fErrorSpeed;
		public float fRotateSpeed;

		public float fColliderRadius;

		public bool bCanTranspose;
	}

    private static ARMY_DATA ArmyDataHigh = new ARMY_DATA();

	private static ARMY_DATA ArmyDataLow = new ARMY_DATA();

    /// <summary>
    /// readonly fixes only the reference; getData overwrites these cells when a file loads.
    /// </summary>
    private static readonly byte[,] s_btBattleArrayHigh = new byte[3, 3]
    {
        {1, 1, 1}, 
        {1, 0, 1}, 
        {1, 1, 1}
    };

    private static readonly byte[,] s_btBattleArrayLow = new byte[3, 3]
    {
        {1, 0, 1}, 
        {0, 0, 0}, 
        {1, 0, 1}
    };

	public static void SaveData()
	{
		initData();

		// FileMode.Create replaces any existing file at this relative path.
		FileStream file = new FileStream("Assets/StreamingAssets/res/other/BattlePreset.oc", FileMode.Create);
		
		Octets oc = new Octets();
		fillData(oc, ArmyDataHigh);
		fillData(oc, ArmyDataLow);

		// Only the first oc.Size bytes of the buffer are written.
		file.Write(oc.getBytes(), 0, oc.Size);
		file.Close();
		
	}

	public static void LoadData(Utils.StartLoad loader)
	{
		initData();
		// The path omits the Assets/StreamingAssets prefix that SaveData uses.
		loader("res/other/BattlePreset.oc", OnLoaded);

	}

	public static void OnLoaded(byte[] bytes)
	{
	    Octets oc = new Octets(bytes, bytes.Length);
	    getData(oc, ref ArmyDataHigh);
		getData(oc, ref ArmyDataLow);
	}

	/// <summary>
	/// Layout: row count, column count, the grid row by row, then seven floats and the bool;
	/// getData must pop in exactly this order.
	/// </summary>
	private static void fillData(Octets oc, ARMY_DATA armyData)
	{
		oc.push(armyData.iNumRow);
		oc.push(armyData.iNumCol);
		for (int col = 0; col < armyData.iNumRow; col++)
		{
			for (int row = 0; row < armyData.iNumCol; row++)
			{
				oc.push(armyData.btBattleArray[col, row]);
			}
		}

		oc.push(armyData.fSpaceVer);
		oc.push(armyData.fSpaceHor);
		oc.push(armyData.fErrorX);
		oc.push(armyData.fErrorZ);
		oc.push(armyData.fErrorSpeed);
		oc.push(armyData.fRotateSpeed);
		oc.push(armyData.fColliderRadius);
		oc.push(armyData.bCanTranspose);
	}

	private static void getData(Octets oc, ref ARMY_DATA armyData)
	{
		armyData.iNumRow = oc.pop_int();
		armyData.iNumCol = oc.pop_int();
		// The outer loop walks the first index for iNumRow steps, so a grid smaller than the
		// stored counts throws IndexOutOfRangeException.
		for (int col = 0; col < armyData.iNumRow; col++)
		{
			for (int row = 0; row < armyData.iNumCol; row++)
			{
				armyData.btBattleArray[col, row] = oc.pop_byte();
			}
		}

		armyData.fSpaceVer = oc.pop_float();
		armyData.fSpaceHor = oc.pop_float();
		armyData.fErrorX = oc.pop_float();
		armyData.fErrorZ = oc.pop_float();
		armyData.fErrorSpeed = oc.pop_float();
		armyData.fRotateSpeed = oc.pop_float();
		armyData.fColliderRadius = oc.pop_float();
		armyData.bCanTranspose = oc.pop_bool();
	}

	private static void initData()
	{
		ArmyDataHigh.iNumRow = 3;
		ArmyDataHigh.iNumCol = 3;
		ArmyDataHigh.btBattleArray = s_btBattleArrayHigh;
		ArmyDataHigh.fSpaceVer = 3.75f;
		ArmyDataHigh.fSpaceHor = 3.75f;
		ArmyDataHigh.fErrorX = 0.5f;
		ArmyDataHigh.fErrorZ = 0.5f;
		ArmyDataHigh.fErrorSpeed = 0.05f;
		ArmyDataHigh.fRotateSpeed = 1.0f;
		ArmyDataHigh.fColliderRadius = 4.75f;
		ArmyDataHigh.bCanTranspose = true;

		ArmyDataLow.iNumRow = 3;
		ArmyDataLow.iNumCol = 3;
		ArmyDataLow.btBattleArray = s_btBattleArrayLow;
		ArmyDataLow.fSpaceVer = 3.75f;
		ArmyDataLow.fSpaceHor = 3.75f;
		ArmyDataLow.fErrorX = 0.5f;
		ArmyDataLow.fErrorZ = 0.5f;
		ArmyDataLow.fErrorSpeed = 0.05f;
		ArmyDataLow.fRotateSpeed = 1.0f;
		ArmyDataLow.fColliderRadius = 4.75f;
		ArmyDataLow.bCanTranspose = true;
	}

	/// <summary>
	/// Copies every scalar field but leaves dest.btBattleArray as it was.
	/// </summary>
	private static void copyData(ref ARMY_DATA dest, ARMY_DATA src)
	{
		dest.iNumRow = src.iNumRow;
		dest.iNumCol = src.iNumCol;
		dest.fSpaceHor = src.fSpaceHor;
		dest.fSpaceVer = src.fSpaceVer;
		dest.fErrorX = src.fErrorX;
		dest.fErrorZ = src.fErrorZ;
		dest.fErrorSpeed = src.fErrorSpeed;
		dest.fRotateSpeed = src.fRotateSpeed;
		dest.fColliderRadius = src.fColliderRadius;
		dest.bCanTranspose = src.bCanTranspose;
	}

	/// <summary>
	/// With spacing 18 and start -50: slots 0–3 sit at x = -27, -9, 9, 27 on z = -50; slots 4–7 use
	/// the same x on z = -68; slots 8–9 are at x = ±45 on z = -68; slots 10–11 are at x = ±54 on z
	/// = 0.
	/// </summary>
	public static Vector3[] ARMY_POSITION = new Vector3[12]
    {
        new Vector3(-ARMY_INTERVAL_HOR * 1.5f, 0.0f, ARMY_Z_START),
        new Vector3(-ARMY_INTERVAL_HOR / 2, 0.0f, ARMY_Z_START),
        new Vector3(ARMY_INTERVAL_HOR / 2, 0.0f, ARMY_Z_START),
        new Vector3(ARMY_INTERVAL_HOR * 1.5f, 0.0f, ARMY_Z_START),
        new Vector3(-ARMY_INTERVAL_HOR * 1.5f, 0.0f, ARMY_Z_START - ARMY_INTERVAL_VER),
        new Vector3(-ARMY_INTERVAL_HOR / 2, 0.0f, ARMY_Z_START - ARMY_INTERVAL_VER),
        new Vector3(ARMY_INTERVAL_HOR / 2, 0.0f, ARMY_Z_START - ARMY_INTERVAL_VER),
        new Vector3(ARMY_INTERVAL_HOR * 1.5f, 0.0f, ARMY_Z_START - ARMY_INTERVAL_VER),
        new Vector3(-ARMY_INTERVAL_HOR * 2.5f, 0.0f, ARMY_Z_START - ARMY_INTERVAL_VER),
        new Vector3(ARMY_INTERVAL_HOR * 2.5f, 0.0f, ARMY_Z_START - ARMY_INTERVAL_VER),
        new Vector3(-ARMY_INTERVAL_HOR * 3f, 0.0f, 0.0f),
        new Vector3(ARMY_INTERVAL_HOR * 3f, 0.0f, 0.0f)
    }; 

	/// <summary>
	/// Returns a copy of the high preset whose grid array is still the shared one.
	/// </summary>
	public static ARMY_DATA GetArmyData()
	{
		return ArmyDataHigh;
	}
}
