/*
 * Level file format: StreamingAssets/Levels/level_NN.txt (NN = level number, two digits), JSON read
 * with Newtonsoft into LDLevel. Every key may be left out (an empty list, zeros, nothing enabled).
 * pos_x, pos_y, min_time, max_time and the spawn points are floats, every other number an int.
 * Positions are map units; walkers run 500 units a second.
 *
 * {
 *   "start_condition": {                       // LDStartCondition
 *     "food": 0, "wood": 0, "stone": 0, "gem": 0,   // resources the player starts with
 *     "crash_build": { "enabled": 0, "min_time": 15, "max_time": 25 },  // production buildings
 *     "disease":     { "enabled": 0, "min_time": 15, "max_time": 25 }   // break / units fall ill
 *   },                                          //   every min..max game seconds (floats) if enabled 1
 *   "end_condition": {                         // LDEndCondition: star times (TimerPanel units)
 *     "end_condition_total": 240,
 *     "end_condition_amount03": 120,           // the 3rd star is lost after this
 *     "end_condition_amount02": 180,           // the 2nd
 *     "end_condition_amount01": 240            // the 1st (the larger of this and total is used)
 *   },
 *   "tasks": [ { "task_type": 1, "task_amount": 5 } ],   // LDTask, at most 6; task_type = TaskType value
 *   "boosts": [ 1, 2, 3 ],                     // usable boosts: 1 freeze, 2 movement, 3 work
 *   "path_points": [                           // LDLevel.LDPathPoint: the road graph
 *     { "id": 1, "pos_x": 100.0, "pos_y": 300.0, "links": [ 2 ] }   // links join both ways
 *   ],
 *   "objects": [                               // LDObject: map objects
 *     { "id": 1, "type": 2, "pos_x": 100.0, "pos_y": 330.0, "object_pointId": 1,
 *       "additionalInfo_1": 0, "additionalInfo_2": 0, "additionalInfo_3": 0,
 *       "spawnPoint": null, "spawnPoint2": { "x": 0.0, "y": 0.0, "z": 0.0 } }
 *   ],
 *   "enemies": [                               // LDEnemyInfo: gremlins and chests
 *     { "id": 1, "objectType": 54, "delay": 10,
 *       "conditions": { "objectsToRemove": [ { "obj_id": 7 } ] },   // spawns once these are gone
 *       "path": { "points": [ { "delay": 0, "globalPathPoint_id": 3, "isOneShot": false } ] } }
 *   ],
 *   "grid_cells": [ { "x": 0, "y": 0, "type": 0 } ],            // LDLevel.LDGridCell: background
 *   "env_objects": [ { "id": 1, "type": 24, "pos_x": 50.0, "pos_y": 600.0 } ]  // LDEnvObject,
 * }                                                                       //   type = EnvironmentType
 *
 * Objects: type is the ObjectType value. Every object that units work on stands on a path point
 * (object_pointId); an obstacle on a point blocks the road there until it is removed (a fern only
 * makes walkers wait). additionalInfo_1..3 mean what the object's class reads, e.g.
 *   building place (1): additionalInfo_1 = ObjectType to build on it;
 *   hall (2): additionalInfo_1 = offer given, additionalInfo_2 = offer received, each
 *     ResourceType * 1000 + amount (1002 = 2 wood; ResourceType: food 0, wood 1, stone 2, gem 3);
 *   resource (Res_*): additionalInfo_3 > 0 replaces the config reward with that amount;
 *   spawnPoint / spawnPoint2: offset from the object where a production building or chest puts
 *     its product (null or all zero: one of its work points);
 *   portals pair on equal additionalInfo_1 and _2 (additionalInfo_1 = 1 starts inactive) and
 *     their two points are linked; cableway stations pair on additionalInfo_2, points linked.
 * A building can be upgraded only if the level holds an object (or a building place) of the next
 * type, e.g. a House02 somewhere lets House01 be upgraded.
 * Each task type counts one ObjectType or resource (TaskManager.AddToDictionaries), e.g.
 * remove_stone counts removed Obst_Stone01 only; gather_* is the amount the player holds.
 * An enemy walks from each patrol point to the next by the shortest road, so that road must not
 * cross an obstacle that is still standing when the enemy appears.
 */

using System.Collections.Generic;

namespace TimeManagerEngine
{
    /// <summary>
    /// One level as read from its JSON file (format above).
    /// </summary>
    public class LDLevel
    {
        public LDStartCondition start_condition = new LDStartCondition();
        public LDEndCondition end_condition = new LDEndCondition();
        public List<LDTask> tasks = new List<LDTask>();
        public List<int> boosts = new List<int>();
        public List<LDPathPoint> path_points = new List<LDPathPoint>();
        public List<LDObject> objects = new List<LDObject>();
        public List<LDEnemyInfo> enemies = new List<LDEnemyInfo>();
        public List<LDGridCell> grid_cells = new List<LDGridCell>();
        public List<LDEnvObject> env_objects = new List<LDEnvObject>();

        public void Clear()
        {
            start_condition = new LDStartCondition();
            end_condition = new LDEndCondition();
            tasks.Clear();
            boosts.Clear();
            path_points.Clear();
            objects.Clear();
            enemies.Clear();
            grid_cells.Clear();
            env_objects.Clear();
        }

        public class LDPathPoint
        {
            public int id;
            public float pos_x;
            public float pos_y;
            public List<int> links = new List<int>();
        }

        public class LDGridCell
        {
            public int x;
            public int y;
            public int type;
        }
    }
}
