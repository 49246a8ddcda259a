using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

namespace TimeManagerEngine.Tests
{
    public class CreatureTests
    {
        static string R(ResourcesAmount r) { return r.food + "/" + r.wood + "/" + r.stone + "/" + r.gem; }
        [Fact]
        public void Scratch()
        {
            string[] cmds = File.ReadAllLines("/tmp/cr/cmds.txt");
            int level = int.Parse(cmds[0]);
            StringWriter err = new StringWriter();
            TextWriter oldErr = Console.Error;
            Console.SetError(err);
            string outp;
            try
            {
                Game.Level(level);
                outp = Game.Do(cmds.Skip(1).ToArray());
            }
            finally { Console.SetError(oldErr); }
            outp += "\nSTATE troll=" + Player.I.TrollFullCount + " gremlin=" + Player.I.GremlinFullCount
                + " tasks=" + string.Join(",", TaskManager.I.taskHaveAmount) + " res=" + R(Player.I.ResourcesHave) + " coll=" + string.Join(",", Player.I.collectionitemUnlock) + " anchor=" + Player.I.ResourcesHave.coll_anchor;
            File.WriteAllText("/tmp/cr/out.txt", outp + "\nSTDERR\n" + err);
        }
    }
}
