/*
 * Names the two kinds of raft object: Sheep and Wheat.
 */
using Microsoft.Xna.Framework;

namespace BibleGame
{
    public enum RaftObjectTypes { Sheep, Wheat }
}
