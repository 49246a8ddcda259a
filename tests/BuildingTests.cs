using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

namespace TimeManagerEngine.Tests
{
    public class BuildingTests
    {
        static object F(object o, string name)
        {
            Type t = o.GetType();
            while (t != null)
            {
                FieldInfo f = t.GetField(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly);
                if (f != null) return f.GetValue(o);
                PropertyInfo p = t.GetProperty(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly);
                if (p != null) return p.GetValue(o);
                t = t.BaseType;
            }
            return "?";
        }

        static string R(ResourcesAmount r) { return "f" + r.food + " w" + r.wood + " s" + r.stone + " g" + r.gem + " wk" + r.worker + " fm" + r.fireman + " hu" + r.humorist + " he" + r.healer; }

        static string Dump()
        {
            var sb = new System.Text.StringBuilder();
            sb.AppendLine("time=" + Time.time + " scale=" + AppTimer.I.gameTimeScale + " res=" + R(Player.I.ResourcesHave) + " tasks=" + string.Join(",", TaskManager.I.taskAmount));
            foreach (var pb in UnityEngine.Object.FindObjectsOfType<ProductionBuilding>())
                sb.AppendLine(pb.name + " " + pb.ObjectType + " playing=" + F(pb, "isProductionAnimationPlaying") + " product=" + (pb.product == null ? "null" : pb.product.name) + " broken=" + pb.isBroken + " LOCKD=" + pb.LOCKD + " hum=" + (pb.CurrentHumorist != null));
            foreach (var h in UnityEngine.Object.FindObjectsOfType<House>())
                sb.AppendLine(h.name + " " + h.ObjectType + " diseased=" + F(h, "countDiseased") + " wd=" + F(h, "workerDiseased"));
            foreach (var f in UnityEngine.Object.FindObjectsOfType<Farm>())
                sb.AppendLine(f.name + " " + f.ObjectType + " id=" + f.ObjectID + " since=" + f.timeSinceLastProduct + " t=" + F(f, "timeBetweenProduct") + " destroyed=" + f.isDestroyed + " sprite=" + f.spriteObject.CurrentSprite.name + " done=" + F(f, "productionCompleted"));
            foreach (var mb in UnityEngine.Object.FindObjectsOfType<ProductionBuilding>())
            {
                var list = (System.Collections.IList)typeof(MonoBehaviour).GetField("m_Coroutines", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(mb);
                foreach (var c in list)
                {
                    var r = F(c, "m_Routine");
                    sb.Append("  co " + r.GetType().Name + ":");
                    foreach (var fi in r.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)) sb.Append(" " + fi.Name + "=" + fi.GetValue(r));
                    sb.AppendLine();
                }
            }
            var el = (System.Collections.IList)F(EffectManager.I, "effectsList");
            foreach (var e in el) sb.AppendLine("  effect " + ((EffectBase)e).name + " playing=" + ((EffectBase)e).IsPlaying);
            var bbm = UnityEngine.Object.FindObjectOfType<BreakingBuildManager>();
            if (bbm != null) sb.AppendLine("bbm time=" + bbm.time + " idx=" + bbm.brokeIndex + " n=" + bbm.buildings.Count + " gs=" + bbm.gamestart + " aw=" + bbm.ActiveWorkshopEnabled + " en=" + Player.I.crashbuildEnabled);
            sb.AppendLine("aq=" + ActionsQueueManager.I.actionsQueue.Count + " inprog=" + ActionsQueueManager.I.actionsInProgress.Count);
            return sb.ToString();
        }

        [Fact]
        public void Scratch()
        {
            var err = new System.IO.StringWriter();
            var old = Console.Error;
            Console.SetError(err);
            var log = new System.Text.StringBuilder();
            try
            {
                int level = int.Parse(Environment.GetEnvironmentVariable("H7LEVEL") ?? "12");
                Game.Level(level);
                foreach (string c in (Environment.GetEnvironmentVariable("H7CMDS") ?? "screen").Split(';'))
                {
                    if (c == "dump") log.Append(Dump());
                    else if (c.StartsWith("clickproduct"))
                    {
                        var pb = UnityEngine.Object.FindObjectsOfType<ProductionBuilding>().First(x => x.product != null && (c.Length < 13 || x.ObjectType.ToString() == c.Substring(13)));
                        log.AppendLine("product " + pb.product.ObjectType + " x" + pb.product.RewardMultiplier);
                        pb.product.uiItem.SimulateClick();
                        log.AppendLine("> " + c);
                        log.Append(Game.Do(""));
                    }
                    else if (c.StartsWith("set "))
                    {
                        string[] p = c.Split(' ');
                        var pb = UnityEngine.Object.FindObjectsOfType<ProductionBuilding>().First();
                        if (p[1] == "broken") pb.SetBroken();
                        log.AppendLine("> " + c);
                    }
                    else if (c.StartsWith("clickid "))
                    {
                        int id = int.Parse(c.Substring(8));
                        var o = ObjectsManager.I.objectsList.First(x => x != null && x.ObjectID == id);
                        o.uiItem.SimulateClick();
                        log.AppendLine("> " + c + " (" + o.name + " " + o.ObjectType + ")");
                        log.Append(Game.Do(""));
                    }
                    else if (c.StartsWith("clicktype "))
                    {
                        var t = (ObjectType)Enum.Parse(typeof(ObjectType), c.Substring(10));
                        var o = ObjectsManager.I.objectsList.First(x => x != null && x.ObjectType == t);
                        o.uiItem.SimulateClick();
                        log.AppendLine("> " + c);
                        log.Append(Game.Do(""));
                    }
                    else log.Append(Game.Do(c));
                }
            }
            finally
            {
                Console.SetError(old);
                System.IO.File.WriteAllText("/tmp/h7/out.txt", log.ToString() + "\n---stderr---\n" + err);
            }
        }
    }
}
