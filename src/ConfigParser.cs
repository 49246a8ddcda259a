using System.Reflection;

namespace TimeManagerEngine
{
    /// <summary>
    /// Reads the text of Config/config.tsv. The file holds two tables, each started by a line
    /// "[costs]" or "[gives]", then a line of column names (ODActionResources field names,
    /// tab-separated), then one tab-separated row per action. An empty cell is 0; empty lines and
    /// lines starting with '#' are skipped.
    /// </summary>
    public static class ConfigParser
    {
        public static ConfigData GetConfigData(string text)
        {
            ConfigData data = new ConfigData();
            ODActionResourcesData table = null;
            string[] columns = null;

            foreach (string fileLine in text.Split('\n'))
            {
                string line = fileLine.TrimEnd('\r');
                if (line.Trim().Length == 0 || line.StartsWith("#"))
                {
                    continue;
                }

                if (line.StartsWith("["))
                {
                    table = new ODActionResourcesData();
                    columns = null;
                    string tableName = line.Trim().Trim('[', ']');
                    if (tableName == "costs")
                    {
                        data.costs = table;
                    }
                    else if (tableName == "gives")
                    {
                        data.gives = table;
                    }
                    continue;
                }

                string[] cells = line.Split('\t');
                if (columns == null)
                {
                    columns = cells;
                    continue;
                }

                ODActionResources row = new ODActionResources();
                for (int i = 0; i < columns.Length && i < cells.Length; i++)
                {
                    FieldInfo field = typeof(ODActionResources).GetField(columns[i].Trim());
                    string cell = cells[i].Trim();
                    if (field.FieldType == typeof(string))
                    {
                        field.SetValue(row, cell);
                    }
                    else
                    {
                        field.SetValue(row, cell.Length == 0 ? 0 : int.Parse(cell));
                    }
                }
                table.actions_resources.Add(row);
            }

            return data;
        }
    }
}
