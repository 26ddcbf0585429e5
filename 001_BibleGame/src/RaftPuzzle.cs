/*
 * Runs a river-crossing puzzle in which six pieces, three sheep and three wheat, start on the
 * right bank and are ferried to the left bank on a two-seat raft. Every piece is identified by an
 * integer location from 1 to 14 whose screen position is spots[location - 1], and Move,
 * SelectNext, GameWon and GameLoss all work on these numbers rather than on coordinates. A caller
 * picks a piece with SelectNext and Selected, loads or unloads it with Move, and starts a crossing
 * with MoveRaft. The caller must also call Update each frame so the raft slides, carries its
 * riders and unloads them on arrival through AutoMove. The side flags and currRaftState are shared
 * by all of these methods, and Move changes nothing while the raft is moving.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using XNALibrary;

namespace BibleGame
{
    public class RaftPuzzle
    {
        Sprite raft;
        /// <summary>
        /// Stopped is the only state in which Move loads or unloads; the two moving states tell
        /// Update which way to slide the raft.
        /// </summary>
        public enum raftState { MovingLeft, MovingRight, Stopped }

        /// <summary>
        /// The six pieces; each carries its own location number, so list order matters only for the
        /// rider indexes that Update and GameLoss find.
        /// </summary>
        List<RaftObject> objects = new List<RaftObject>();
        /// <summary>
        /// Position table indexed by location minus one: 0-2 are the left sheep slots (locations
        /// 1-3), 3-5 the left wheat slots (4-6), 6-7 the two raft seats (7-8), 8-10 the right sheep
        /// slots (9-11) and 11-13 the right wheat slots (12-14). Entries 6 and 7 are rewritten
        /// while the raft moves, so they hold the current seat positions.
        /// </summary>
        List<Vector2> spots = new List<Vector2>();
        /// <summary>
        /// Exactly one of the two side flags is true; they start with the raft on the right bank,
        /// and MoveRaft swaps them at the start of each crossing, so during a crossing they already
        /// name the destination.
        /// </summary>
        bool raftLeft = false;
        bool raftRight = true;
        /// <summary>
        /// Starts as Stopped; only MoveRaft sets a moving state and only Update sets it back to
        /// Stopped.
        /// </summary>
        raftState currRaftState = raftState.Stopped;

        /// <summary>
        /// Places three sheep on locations 9-11 and three wheat on 12-14, all on the right bank,
        /// with the raft at X 750, matching seat entries 6 and 7.
        /// </summary>
        public RaftPuzzle()
        {
            Sprite sheepSprite = new Sprite(1, 2, 120, 100, 2, 0f);
            Sprite wheatSprite = new Sprite(1, 2, 125, 40, 2, 0f);
            raft = new Sprite(1, 2, 156, 112, 2, 0f);
            raft.Position = new Vector2(750, 540);

            // Left bank slots followed by the two raft seats; the seats share the raft's starting
            // X of 750, and Update shifts them with the raft so riders stay on it.
            spots.Add(new Vector2(420, 365));
            spots.Add(new Vector2(483, 449));
            spots.Add(new Vector2(339, 450));
            spots.Add(new Vector2(433, 495));
            spots.Add(new Vector2(356, 547));
            spots.Add(new Vector2(464, 542));
            spots.Add(new Vector2(750, 500));
            spots.Add(new Vector2(750, 535));

            // Right bank slots, each 600 pixels to the right of the matching left bank slot, for
            // example 420 and 1020.
            spots.Add(new Vector2(1020, 365));
            spots.Add(new Vector2(1083, 449));
            spots.Add(new Vector2(939, 450));
            spots.Add(new Vector2(1033, 495));
            spots.Add(new Vector2(956, 547));
            spots.Add(new Vector2(1064, 542));


            // The last constructor argument is the location number, one more than the spots index
            // used for the position, for example spots[8] with location 9.
            objects.Add(new RaftObject(RaftObjectTypes.Sheep, sheepSprite, spots[8], 9));
            objects.Add(new RaftObject(RaftObjectTypes.Sheep, sheepSprite, spots[9], 10));
            objects.Add(new RaftObject(RaftObjectTypes.Sheep, sheepSprite, spots[10], 11));
            objects.Add(new RaftObject(RaftObjectTypes.Wheat, wheatSprite, spots[11], 12));
            objects.Add(new RaftObject(RaftObjectTypes.Wheat, wheatSprite, spots[12], 13));
            objects.Add(new RaftObject(RaftObjectTypes.Wheat, wheatSprite, spots[13], 14));
        }

        /// <summary>
        /// Loads each piece's texture chosen by its type, and the raft texture as well, from the
        /// same content manager.
        /// </summary>
        public void LoadContent(ContentManager content)
        {
            foreach (RaftObject obj in objects)
            {
                if (obj.type == RaftObjectTypes.Sheep)
                    obj.LoadContent(content, "Raft Screen//sheep");

                if (obj.type == RaftObjectTypes.Wheat)
                    obj.LoadContent(content, "Raft Screen//wheat");

                raft.LoadContent(content, "Raft Screen//raft");
            }
        }

        /// <summary>
        /// Returns the next occupied location after selected in the given direction, or -1 when
        /// none of the 13 candidates holds a piece. For each step i from 1 to 13 it checks whether
        /// any piece sits at the candidate location; the first match is returned, so empty slots
        /// are skipped.
        /// </summary>
        public int SelectNext(int selected, bool right)
        {
            for (int i = 1; i < spots.Count(); i++)
            {
                if (right)
                {
                    foreach (RaftObject obj in objects)
                    {
                        // Going right, candidates wrap modulo 15: from selected 14, i = 1 gives 0,
                        // which never holds a piece, and i = 2 gives 1.
                        if (obj.location == (selected + i) % (spots.Count() + 1))
                        {
                            return (selected + i) % (spots.Count() + 1);
                        }
                    }
                }
                if (!right)
                {
                    foreach (RaftObject obj in objects)
                    {
                        // Going left, a candidate of zero or below has 14 added: from selected 1,
                        // i = 1 gives 0, which becomes 14; from 9, i = 1 gives 8, the second raft
                        // seat.
                        int temp = (selected - i);
                        if (!(temp > 0))
                            temp += spots.Count();
                        if (obj.location == temp)
                        {
                            return temp;
                        }
                    }
                }
            }
            // Reached only when no candidate within 13 steps holds a piece.
            return -1;
        }

        /// <summary>
        /// Marks the piece at the selected location by setting its image to frame 1 and every other
        /// piece to frame 0; a location with no piece, such as -1, sets all pieces to frame 0.
        /// </summary>
        public void Selected(int selected)
        {
            for (int i = 0; i < objects.Count(); i++)
            {
                if (objects[i].location == selected)
                {
                    objects[i].image.CurrFrame = 1;
                }
                else
                {
                    objects[i].image.CurrFrame = 0;
                }
            }
        }

        /// <summary>
        /// Derives each piece's draw depth from its vertical position, so pieces lower on screen
        /// get a smaller depth than pieces above them.
        /// </summary>
        public void assignDepth()
        {
            foreach (RaftObject obj in objects)
            {
                // Example: Y 365 gives 1 - 365/720 ≈ 0.49 and Y 547 gives ≈ 0.24; positions within
                // 0 to 720 keep the depth between 0 and 1.
                obj.image.Depth = 1 - (obj.image.Position.Y / 720);
            }
        }

        /// <summary>
        /// True only when all six left bank locations 1-6 are occupied; with six pieces that means
        /// every piece is on the left bank and the raft is empty. Types are not checked here,
        /// because Move puts sheep only on 1-3 and wheat only on 4-6 of that bank.
        /// </summary>
        public bool GameWon()
        {
            bool sheep1 = false;
            bool sheep2 = false;
            bool sheep3 = false;
            bool wheat1 = false;
            bool wheat2 = false;
            bool wheat3 = false;

            foreach (RaftObject obj in objects)
            {
                if (obj.location == 1) sheep1 = true; 
                if (obj.location == 2) sheep2 = true;
                if (obj.location == 3) sheep3 = true;
                if (obj.location == 4) wheat1 = true;
                if (obj.location == 5) wheat2 = true;
                if (obj.location == 6) wheat3 = true;
            }
            if (sheep1 && sheep2 && sheep3 && wheat1 && wheat2 && wheat3)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Returns 1 when the sheep on the left bank outnumber the wheat there, 2 for the same on
        /// the right bank, and 0 otherwise. Pieces are counted by location range, which matches
        /// their type because Move sends each type only to its own slots.
        /// </summary>
        public int GameLoss()
        {
            int sheepLeft = 0;
            int wheatLeft = 0;
            int sheepRight = 0;
            int wheatRight = 0;

            foreach (RaftObject obj in objects)
            {
                if (obj.location == 1 || obj.location == 2 || obj.location == 3)
                {
                    sheepLeft++;
                }
                if (obj.location == 4 || obj.location == 5 || obj.location == 6)
                {
                    wheatLeft++;
                }
                if (obj.location == 9 || obj.location == 10 || obj.location == 11)
                {
                    sheepRight++;
                }
                if (obj.location == 12 || obj.location == 13 || obj.location == 14)
                {
                    wheatRight++;
                }
            }

            // Rider indexes are found only so the loss check can be skipped while anything is on
            // the raft.
            int firstRider = -1;
            int secondRider = -1;

            for (int i = 0; i < objects.Count(); i++)
            {
                if (objects[i].location == 7)
                {
                    firstRider = i;
                }
                if (objects[i].location == 8)
                {
                    secondRider = i;
                }
            }

            // A bank with no wheat never loses, and nothing is lost while a rider is aboard.
            // Example: a left bank with two sheep and one wheat and an empty raft returns 1; the
            // starting right bank of three and three returns 0 because 3 is not greater than 3.
            if (sheepLeft > wheatLeft && wheatLeft != 0 && firstRider == -1 && secondRider == -1)
            {
                return 1;
            }
            else if (sheepRight > wheatRight && wheatRight != 0 && firstRider == -1 && secondRider == -1)
            {
                return 2;
            }
            return 0;
        }

        /// <summary>
        /// Moves the piece at location selected by one step: from a bank onto the first free raft
        /// seat (7, then 8), or from a seat onto the first free slot of its own type on the bank
        /// where the raft is. Returns the piece's new location, or selected unchanged when no piece
        /// is there, the raft is moving or at the other bank, or the target places are full.
        /// </summary>
        public int Move(int selected)
        {            
            // Each branch returns as soon as the piece moves, so one call moves at most one piece
            // by one step; when a branch's conditions fail, control falls through to the next
            // branch for the same piece.
            for (int i = 0; i < objects.Count(); i++)
            {
                if (objects[i].location == selected)
                {
                    if (objects[i].type == RaftObjectTypes.Sheep)
                    {
                        // A sheep below 4 is on the left bank (locations 1-3) and can board only
                        // while the raft is stopped on the left.
                        if (objects[i].location < 4)
                        {
                            if (raftLeft && currRaftState == raftState.Stopped)
                            {
                                bool raftLoc1 = false;
                                bool raftLoc2 = false;
                                foreach (RaftObject obj in objects)
                                {
                                    if (obj.location == 7)
                                    {
                                        raftLoc1 = true;
                                    }
                                    if (obj.location == 8)
                                    {
                                        raftLoc2 = true;
                                    }
                                }
                                // Seat 7 is filled before seat 8; with both taken, the sheep
                                // stays, and the later branches do not match its bank location.
                                if (!raftLoc1)
                                {
                                    objects[i].Position = spots[6];
                                    objects[i].location = 7;
                                    return objects[i].location;
                                }
                                if (!raftLoc2)
                                {
                                    objects[i].Position = spots[7];
                                    objects[i].location = 8;
                                    return objects[i].location;
                                }
                            }
                        }
                        // A seated sheep unloads on the side given by the flags; this branch and
                        // the right bank one below cannot both apply because only one flag is
                        // true.
                        if (objects[i].location == 7 || objects[i].location == 8)
                        {
                            if (raftLeft && currRaftState == raftState.Stopped)
                            {
                                bool spot1 = false;
                                bool spot2 = false;
                                bool spot3 = false;
                                foreach (RaftObject obj in objects)
                                {
                                    if (obj.location == 1)
                                    {
                                        spot1 = true;
                                    }
                                    if (obj.location == 2)
                                    {
                                        spot2 = true;
                                    }
                                    if (obj.location == 3)
                                    {
                                        spot3 = true;
                                    }
                                }
                                if (!spot1)
                                {
                                    objects[i].Position = spots[0];
                                    objects[i].location = 1;
                                    return objects[i].location;
                                }
                                if (!spot2)
                                {
                                    objects[i].Position = spots[1];
                                    objects[i].location = 2;
                                    return objects[i].location;
                                }
                                if (!spot3)
                                {
                                    objects[i].Position = spots[2];
                                    objects[i].location = 3;
                                    return objects[i].location;
                                }
                            }
                        }
                        // Locations 9 and up are the right bank; for a sheep they are 9-11.
                        if (objects[i].location >= 9)
                        {
                            if (raftRight && currRaftState == raftState.Stopped)
                            {
                                bool raftLoc1 = false;
                                bool raftLoc2 = false;
                                foreach (RaftObject obj in objects)
                                {
                                    if (obj.location == 7)
                                    {
                                        raftLoc1 = true;
                                    }
                                    if (obj.location == 8)
                                    {
                                        raftLoc2 = true;
                                    }
                                }
                                if (!raftLoc1)
                                {
                                    objects[i].Position = spots[6];
                                    objects[i].location = 7;
                                    return objects[i].location;
                                }
                                if (!raftLoc2)
                                {
                                    objects[i].Position = spots[7];
                                    objects[i].location = 8;
                                    return objects[i].location;
                                }
                            }
                        }
                        // Unloading on the right bank fills 9, then 10, then 11; if all three are
                        // taken, the sheep stays seated and selected is returned.
                        if (objects[i].location == 7 || objects[i].location == 8)
                        {
                            if (raftRight && currRaftState == raftState.Stopped)
                            {
                                bool spot1 = false;
                                bool spot2 = false;
                                bool spot3 = false;
                                foreach (RaftObject obj in objects)
                                {
                                    if (obj.location == 9)
                                    {
                                        spot1 = true;
                                    }
                                    if (obj.location == 10)
                                    {
                                        spot2 = true;
                                    }
                                    if (obj.location == 11)
                                    {
                                        spot3 = true;
                                    }
                                }
                                if (!spot1)
                                {
                                    objects[i].Position = spots[8];
                                    objects[i].location = 9;
                                    return objects[i].location;
                                }
                                if (!spot2)
                                {
                                    objects[i].Position = spots[9];
                                    objects[i].location = 10;
                                    return objects[i].location;
                                }
                                if (!spot3)
                                {
                                    objects[i].Position = spots[10];
                                    objects[i].location = 11;
                                    return objects[i].location;
                                }
                            }
                        }
                    }

                    // Wheat follows the same four steps as sheep, using wheat slots 4-6 on the
                    // left bank and 12-14 on the right.
                    if (objects[i].type == RaftObjectTypes.Wheat)
                    {
                        // Below 7 means a left bank slot; wheat only ever sits on 4-6 there.
                        if (objects[i].location < 7)
                        {
                            if (raftLeft && currRaftState == raftState.Stopped)
                            {
                                bool raftLoc1 = false;
                                bool raftLoc2 = false;
                                foreach (RaftObject obj in objects)
                                {
                                    if (obj.location == 7)
                                    {
                                        raftLoc1 = true;
                                    }
                                    if (obj.location == 8)
                                    {
                                        raftLoc2 = true;
                                    }
                                }
                                if (!raftLoc1)
                                {
                                    objects[i].Position = spots[6];
                                    objects[i].location = 7;
                                    return objects[i].location;
                                }
                                if (!raftLoc2)
                                {
                                    objects[i].Position = spots[7];
                                    objects[i].location = 8;
                                    return objects[i].location;
                                }
                            }
                        }
                        if (objects[i].location == 7 || objects[i].location == 8)
                        {
                            if (raftLeft && currRaftState == raftState.Stopped)
                            {
                                bool spot1 = false;
                                bool spot2 = false;
                                bool spot3 = false;
                                foreach (RaftObject obj in objects)
                                {
                                    if (obj.location == 4)
                                    {
                                        spot1 = true;
                                    }
                                    if (obj.location == 5)
                                    {
                                        spot2 = true;
                                    }
                                    if (obj.location == 6)
                                    {
                                        spot3 = true;
                                    }
                                }
                                if (!spot1)
                                {
                                    objects[i].Position = spots[3];
                                    objects[i].location = 4;
                                    return objects[i].location;
                                }
                                if (!spot2)
                                {
                                    objects[i].Position = spots[4];
                                    objects[i].location = 5;
                                    return objects[i].location;
                                }
                                if (!spot3)
                                {
                                    objects[i].Position = spots[5];
                                    objects[i].location = 6;
                                    return objects[i].location;
                                }
                            }
                        }
                        // 12 and up is the right bank wheat group.
                        if (objects[i].location >= 12)
                        {
                            if (raftRight && currRaftState == raftState.Stopped)
                            {
                                bool raftLoc1 = false;
                                bool raftLoc2 = false;
                                foreach (RaftObject obj in objects)
                                {
                                    if (obj.location == 7)
                                    {
                                        raftLoc1 = true;
                                    }
                                    if (obj.location == 8)
                                    {
                                        raftLoc2 = true;
                                    }
                                }
                                if (!raftLoc1)
                                {
                                    objects[i].Position = spots[6];
                                    objects[i].location = 7;
                                    return objects[i].location;
                                }
                                if (!raftLoc2)
                                {
                                    objects[i].Position = spots[7];
                                    objects[i].location = 8;
                                    return objects[i].location;
                                }
                            }
                        }
                        if (objects[i].location == 7 || objects[i].location == 8)
                        {
                            if (raftRight && currRaftState == raftState.Stopped)
                            {
                                bool spot1 = false;
                                bool spot2 = false;
                                bool spot3 = false;
                                foreach (RaftObject obj in objects)
                                {
                                    if (obj.location == 12)
                                    {
                                        spot1 = true;
                                    }
                                    if (obj.location == 13)
                                    {
                                        spot2 = true;
                                    }
                                    if (obj.location == 14)
                                    {
                                        spot3 = true;
                                    }
                                }
                                if (!spot1)
                                {
                                    objects[i].Position = spots[11];
                                    objects[i].location = 12;
                                    return objects[i].location;
                                }
                                if (!spot2)
                                {
                                    objects[i].Position = spots[12];
                                    objects[i].location = 13;
                                    return objects[i].location;
                                }
                                if (!spot3)
                                {
                                    objects[i].Position = spots[13];
                                    objects[i].location = 14;
                                    return objects[i].location;
                                }
                            }
                        }
                    }
                }
            }
            // Nothing moved, so the selection stays where it was.
            return selected;
        }

        /// <summary>
        /// Unloads both seats onto the bank the raft has just reached, trying seat 7 before seat 8.
        /// An empty seat, or one whose bank slots are full, leaves Move returning its argument with
        /// nothing changed.
        /// </summary>
        public void AutoMove()
        {
            Move(7);
            Move(8);
        }

        /// <summary>
        /// Starts a crossing toward the other bank, but returns at once when both seats are empty,
        /// so the raft never crosses without a rider.
        /// </summary>
        public void MoveRaft()
        {
            int firstRider = -1;
            int secondRider = -1;

            for (int i = 0; i < objects.Count(); i++)
            {
                if (objects[i].location == 7)
                {
                    firstRider = i;
                }
                if (objects[i].location == 8)
                {
                    secondRider = i;
                }
            }
            if (firstRider == -1 && secondRider == -1)
                return;

            // The side flags are swapped now, at the start of the crossing, and Update sets the
            // state back to Stopped on arrival; currRaftState is not checked here.
            if (raftLeft)
            {
                raftLeft = false;
                raftRight = true;
                currRaftState = raftState.MovingRight;
            }
            else if (raftRight)
            {
                raftRight = false;
                raftLeft = true;
                currRaftState = raftState.MovingLeft;
            }

        }

        /// <summary>
        /// Advances a crossing by one pixel per call and drags the seat positions and any riders
        /// along, then stops the raft and unloads it once it passes its end point.
        /// </summary>
        public void Update()
        {
            int firstRider = -1;
            int secondRider = -1;
            for (int i = 0; i < objects.Count(); i++)
            {
                if (objects[i].location == 7)
                {
                    firstRider = i;
                }
                if (objects[i].location == 8)
                {
                    secondRider = i;
                }
            }

            if (currRaftState == raftState.MovingLeft)
            {
                // Leftward travel continues while X is at least 650, so from 750 the raft takes
                // 101 steps and stops at 649.
                if (raft.Position.X >= 650f)
                {
                    raft.SetPositionX(raft.Position.X - 1);
                    // Seat entries 6 and 7 shift by the same pixel as the raft, so a rider's
                    // position, and the slot Move assigns next, stay on the raft.
                    spots[6] = new Vector2(spots[6].X - 1, spots[6].Y);
                    spots[7] = new Vector2(spots[7].X - 1, spots[7].Y);
                    if (firstRider != -1)
                        objects[firstRider].Position = spots[6];
                    if (secondRider != -1)
                        objects[secondRider].Position = spots[7];
                }
                else
                {
                    // The state must be Stopped before AutoMove, because Move changes nothing
                    // while the raft is moving.
                    currRaftState = raftState.Stopped;
                    AutoMove();
                }
            }
            else if (currRaftState == raftState.MovingRight)
            {
                // Rightward travel continues while X is at most 750, so from 649 the raft takes
                // 102 steps and stops at 751; later crossings then run between 751 and 649.
                if (raft.Position.X <= 750f)
                {
                    raft.SetPositionX(raft.Position.X + 1);
                    spots[6] = new Vector2(spots[6].X + 1, spots[6].Y);
                    spots[7] = new Vector2(spots[7].X + 1, spots[7].Y);
                    if (firstRider != -1)
                        objects[firstRider].Position = spots[6];
                    if (secondRider != -1)
                        objects[secondRider].Position = spots[7];
                    
                }
                else
                {
                    // Same order as the leftward arrival: stop first, then unload onto the right
                    // bank.
                    currRaftState = raftState.Stopped;
                    AutoMove();
                }
            }
        }

        /// <summary>
        /// Refreshes piece depths from their current positions before drawing, so pieces carried by
        /// the raft get new depths each frame.
        /// </summary>
        public void Draw(SpriteBatch spriteBatch, Color color)
        {
            assignDepth();
            // The raft always gets depth 1, the top of the range that assignDepth gives the
            // pieces.
            raft.Depth = 1;
            raft.Draw(spriteBatch, color);
            
            foreach (RaftObject obj in objects)
            {
                obj.Draw(spriteBatch, color);
            }
        }

    }
}
