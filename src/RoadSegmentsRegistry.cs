/*
 * Static table from each road type to the names of the segments listed for it. Init must run
 * before RoadSegments is read. Each call builds a new dictionary, so calling it again replaces the
 * table rather than adding to it.
 */
using System.Collections.Generic;
using UnityEngine;

public class RoadSegmentsRegistry
{
    /// <summary>
    /// Null until Init runs. Each value array holds the candidate segment names for its road type.
    /// </summary>
    public static Dictionary<RoadTypes, string[]> RoadSegments;

    public static void Init()
    {
        RoadSegments = new Dictionary<RoadTypes, string[]>();
        // Each road type is added once per Init; Add throws if the same key appears twice in one
        // run.
        RoadSegments.Add(RoadTypes.Empty, new[] { "RoadEmpty0" });
        RoadSegments.Add(RoadTypes.Normal, new[] { "Road0", "Road0_1", "Road1", "Road2", "Road3", "Road4", "Road5", "Road6", "Road7" });
        RoadSegments.Add(RoadTypes.ManyCars, new[] { "Road0", "ManyCars1" });
        RoadSegments.Add(RoadTypes.ManyCarsNDumpsters, new[] { "Road0", "ManyCarsNDumpsters" });
        // Names can repeat within a list, as ManyCars1 does here; each copy is a separate array
        // entry.
        RoadSegments.Add(RoadTypes.ManyCarsNBarricades, new[] { "Road0", "ManyCars1", "RoadBarricade", "ManyCars1" });
        RoadSegments.Add(RoadTypes.SpaceManyCars, new[] { "SpaceRoadwCars", "SpaceRoadwEnemySpawners" });
        RoadSegments.Add(RoadTypes.Forest, new[] { "Forest_ManyTrees", "Forest_FewTrees" });
        RoadSegments.Add(RoadTypes.Test, new[] { "Test" });
        // PortRoad3Boats fills three of the six entries for Port.
        RoadSegments.Add(RoadTypes.Port, new[] { "PortRoad0", "PortRoad1BoatShed", "PortRoad2", "PortRoad3Boats", "PortRoad3Boats", "PortRoad3Boats" });
        RoadSegments.Add(RoadTypes.CityPark, new[] { "CityParkRoad0", "CityParkRoad1", "CityParkRoad2" });
        RoadSegments.Add(RoadTypes.Industrial, new[] { "RoadIndustrial0", "RoadIndustrialManyCars1" });
        RoadSegments.Add(RoadTypes.MythicalWheatFieldRoad, new[] { "MythicalRoad0", "MythicalRoad1", "MythicalRoad3" });
        RoadSegments.Add(RoadTypes.MythicalCornFieldRoad, new[] { "MythicalCornRoad3" });
        RoadSegments.Add(RoadTypes.MythicalTownRoad, new[] { "MythicalTownRoad0" });
        RoadSegments.Add(RoadTypes.ManyCarsNPostBoxes, new[] { "Road0", "ManyCars1Postboxes" });
        RoadSegments.Add(RoadTypes.ManyCarsNObelisks, new[] { "Road0", "ManyCars1Obelisks" });
        RoadSegments.Add(RoadTypes.SciFi, new[] { "RoadSciFi0" });
        RoadSegments.Add(RoadTypes.PostApoc, new[] { "PostApocRoad0" });
        RoadSegments.Add(RoadTypes.PostApoc2, new[] { "PostApocRoad1" });
        RoadSegments.Add(RoadTypes.PostApoc3, new[] { "PostApocRoad2" });
        RoadSegments.Add(RoadTypes.PostApocObelisks, new[] { "PostApocRoad0Obelisks" });
        RoadSegments.Add(RoadTypes.SciFi2, new[] { "RoadSciFi1" });
        RoadSegments.Add(RoadTypes.SciFiCars, new[] { "RoadSciFi0Cars" });
        RoadSegments.Add(RoadTypes.PostApocManyObelisks, new[] { "PostApocRoad0ManyObelisks" });
    }
}
