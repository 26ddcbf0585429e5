/*
 * Serves quiz questions from a text file in five-line blocks: a question, three answers with the
 * right one marked by the word CORRECT, then a verse. ReadLines loads the file named by
 * Game1.questionSet and ties the reader's lines to that file's static pool in Game1, so the pool
 * and the reader end up sharing one list. ChangeQuestion removes the block just shown, reloads the
 * file when the pool runs out, and picks a random block start. GetQuestion, GetAnswer, getCorrect
 * and GetVerse then read at offsets from that start, so ChangeQuestion must run first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework.Storage;
using System.IO;
using Microsoft.Xna.Framework.GamerServices;


namespace BibleGame
{
    /// <summary>
    /// Each level has 5 lines: question, 3 answers, and the verse
    /// </summary>
    public class QuestionsReader {

        private List<string> lines = new List<string>();
        /// <summary>
        /// Index of the first line of the current block. It stays -1 until ChangeQuestion picks a
        /// block, and indexing lines with -1 throws.
        /// </summary>
        private int currLine = -1;
        private Random rand = new Random();
        /// <summary>
        /// Full path of the question file, set by OpenFile.
        /// </summary>
        public string file;

        public QuestionsReader() {
            if (Game1.questionSet != null)
            {
                // With no question set chosen, the reader stays empty and the getters return empty
                // strings or -1.
                OpenFile();
                ReadLines();
            }
        }


        public void OpenFile() {
            file = Game1.questionSet;
            // The file name is resolved against StorageContainer.TitleLocation, the folder the
            // game runs from.
            file = Path.Combine(StorageContainer.TitleLocation, file);
        }


        public void ReadLines() {
            if (Game1.questionSet != null)
            {
                lines.Clear();
                if (File.Exists(file))
                {
                    using (StreamReader reader = new StreamReader(file))  // Create the reader
                    {
                        string line = reader.ReadLine();        // Read the first line
                        while (line != null)            // If at end of file, null
                        {
                            lines.Add(line);
                            line = reader.ReadLine();   // Read the next line
                        }

                    }

                    // Only the first read of a file fills its pool. When the pool is empty, the
                    // freshly read list becomes the pool; otherwise the fresh read is dropped and
                    // the reader adopts the existing pool, so questions already removed stay
                    // removed. Either way, lines and the pool are then the same list object, which
                    // is how removals in ChangeQuestion reach GetQuestion.
                    if (Game1.questionSet == "oldlevel1.txt")
                    {
                        if (Game1.oldLevel1RemainingList.Count == 0)
                            Game1.oldLevel1RemainingList = lines;
                        else
                            lines = Game1.oldLevel1RemainingList;
                    }

                    if (Game1.questionSet == "oldlevel2.txt")
                    {
                        if (Game1.oldLevel2RemainingList.Count == 0)
                            Game1.oldLevel2RemainingList = lines;
                        else
                            lines = Game1.oldLevel2RemainingList;
                    }

                    if (Game1.questionSet == "newlevel1.txt")
                    {
                        if (Game1.newLevel1RemainingList.Count == 0)
                            Game1.newLevel1RemainingList = lines;
                        else
                            lines = Game1.newLevel1RemainingList;
                    }

                    if (Game1.questionSet == "newlevel2.txt")
                    {
                        if (Game1.newLevel2RemainingList.Count == 0)
                            Game1.newLevel2RemainingList = lines;
                        else
                            lines = Game1.newLevel2RemainingList;
                    }


                    // remainingQuestions is static and shared by all readers, and it now refers to
                    // the same list as lines.
                    remainingQuestions = lines;

                }
            }
        }
        
        private static List<string> remainingQuestions = new List<string>();
        
         public void ChangeQuestion() {
            if (currLine != -1)
            {
                if (Game1.questionSet == "oldlevel1.txt")
                {

                    Game1.oldLevel1RemainingList.RemoveAt(currLine);

                    Game1.oldLevel1RemainingList.RemoveAt(currLine);
                    Game1.oldLevel1RemainingList.RemoveAt(currLine);
                    Game1.oldLevel1RemainingList.RemoveAt(currLine);
                    Game1.oldLevel1RemainingList.RemoveAt(currLine);

                    // ReadLines refills an empty pool from the file before a new block is chosen.
                    if (Game1.oldLevel1RemainingList.Count() == 0)//check if we are out of list
                        ReadLines();

                    // Picks a block number below Count/5 and multiplies by five to get its first
                    // line. With 20 lines, Next(4) gives 0 to 3, so currLine is 0, 5, 10 or 15.
                    // Next(0) returns 0, so an empty pool yields 0.
                    currLine = rand.Next(Game1.oldLevel1RemainingList.Count() / 5);
                    currLine *= 5;
                }

                if (Game1.questionSet == "oldlevel2.txt")
                {
           
                    Game1.oldLevel2RemainingList.RemoveAt(currLine);

                    Game1.oldLevel2RemainingList.RemoveAt(currLine);
                    Game1.oldLevel2RemainingList.RemoveAt(currLine);
                    Game1.oldLevel2RemainingList.RemoveAt(currLine);
                    Game1.oldLevel2RemainingList.RemoveAt(currLine);

                    if (Game1.oldLevel2RemainingList.Count() == 0)//check if we are out of list
                        ReadLines();

                    currLine = rand.Next(Game1.oldLevel2RemainingList.Count() / 5);
                    currLine *= 5;
                }

                if (Game1.questionSet == "newlevel1.txt")
                {

                    Game1.newLevel1RemainingList.RemoveAt(currLine);

                    Game1.newLevel1RemainingList.RemoveAt(currLine);
                    Game1.newLevel1RemainingList.RemoveAt(currLine);
                    Game1.newLevel1RemainingList.RemoveAt(currLine);
                    Game1.newLevel1RemainingList.RemoveAt(currLine);

                    if (Game1.newLevel1RemainingList.Count() == 0)//check if we are out of list
                        ReadLines();

                    currLine = rand.Next(Game1.newLevel1RemainingList.Count() / 5);
                    currLine *= 5;
                }

                if (Game1.questionSet == "newlevel2.txt")
                {

                    Game1.newLevel2RemainingList.RemoveAt(currLine);

                    Game1.newLevel2RemainingList.RemoveAt(currLine);
                    Game1.newLevel2RemainingList.RemoveAt(currLine);
                    Game1.newLevel2RemainingList.RemoveAt(currLine);
                    Game1.newLevel2RemainingList.RemoveAt(currLine);

                    if (Game1.newLevel2RemainingList.Count() == 0)//check if we are out of list
                        ReadLines();

                    currLine = rand.Next(Game1.newLevel2RemainingList.Count() / 5);
                    currLine *= 5;
                }
            }
            else //i.e. When the game is being started
            {
                // On the first call nothing is removed and the pool is filled only if it is empty,
                // so a set partly used by an earlier reader resumes where it left off.
                if (Game1.questionSet == "oldlevel1.txt")
                {
                    if (Game1.oldLevel1RemainingList.Count() == 0)
                    {
                        ReadLines();
                    }

                    currLine = rand.Next(Game1.oldLevel1RemainingList.Count() / 5);
                    currLine *= 5;
                }

                else if (Game1.questionSet == "oldlevel2.txt")
                {

                    if (Game1.oldLevel2RemainingList.Count() == 0)
                    {
                        ReadLines();
                    }

                    currLine = rand.Next(Game1.oldLevel2RemainingList.Count() / 5);
                    currLine *= 5;
                }

                else if (Game1.questionSet == "newlevel1.txt")
                {

                    if (Game1.newLevel1RemainingList.Count() == 0)
                    {
                        ReadLines();
                    }

                    currLine = rand.Next(Game1.newLevel1RemainingList.Count() / 5);
                    currLine *= 5;
                }

                else if (Game1.questionSet == "newlevel2.txt")
                {

                    if (Game1.newLevel2RemainingList.Count() == 0)
                    {
                        ReadLines();
                    }

                    currLine = rand.Next(Game1.newLevel2RemainingList.Count() / 5);
                    currLine *= 5;
                }

            }

            #region With out leveling
            //In the trial version...questions can't be repeated. Fist, check if we are out of questions in the list
            if (Guide.IsTrialMode)
            {


                // In trial mode the shared remainingQuestions list also drops the current block,
                // is refilled when empty, and supplies the next block start.
                if (currLine != -1)
                {
                    remainingQuestions.RemoveAt(currLine);
                    remainingQuestions.RemoveAt(currLine);
                    remainingQuestions.RemoveAt(currLine);
                    remainingQuestions.RemoveAt(currLine);
                    remainingQuestions.RemoveAt(currLine);
                }


                if (remainingQuestions.Count() == 0)//check if we are out of list
                {
                    ReadLines();
                }

                currLine = rand.Next(remainingQuestions.Count() / 5);
                currLine *= 5;
            }
            #endregion 


        }

        public string GetQuestion() {
            if (Game1.questionSet != null)
            {
                return lines[currLine];
            }
            return "";
        }

        public string GetAnswer(int whichAnswer) {

            if (Game1.questionSet != null)
            {
                // whichAnswer is an offset from the question line, so 1 to 3 select the answers
                // and 4 the verse. The CORRECT marker is stripped before the text is returned.
                string s = lines[currLine + whichAnswer];
                if (s.Contains("CORRECT"))
                    s = s.Replace("CORRECT", "");
                return s;
            }
            return "";
        }

        /// <summary>
        /// Checks lines currLine+1 to currLine+3 and returns 0 to 2 for the first one containing
        /// CORRECT, so a result of 0 matches GetAnswer(1). Returns -1 when no line is marked or no
        /// set is chosen.
        /// </summary>
        public int getCorrect() {
            if (Game1.questionSet != null)
            {
                for (int i = 0; i < 3; i++)
                {
                    if (lines[currLine + (i + 1)].Contains("CORRECT"))
                    {
                        return i;
                    }
                }
                return -1;
            }
            return -1;
        }

        public string GetVerse() {
            if (Game1.questionSet != null)
            {
                return lines[currLine + 4];
            }
            return "";
        
        }

    }
}
