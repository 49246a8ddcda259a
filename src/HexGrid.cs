using System.Collections.Generic;

namespace TimeManagerEngine
{
    /// <summary>
    /// The ground cells of the level's background, as BackTextureManager reads them from the
    /// level file before the background is rendered.
    /// </summary>
    public class HexGrid : wqLocalSingletonBehaviour<HexGrid>
    {
        public List<LDLevel.LDGridCell> cells = new List<LDLevel.LDGridCell>();

        public void LoadData(List<LDLevel.LDGridCell> grid_cells)
        {
            cells.Clear();
            cells.AddRange(grid_cells);
        }
    }
}
