/*
 * Tests that drive QuestionsReader through question files copied beside the test assembly,
 * checking each question it asks against its five-line block in the file and that a question
 * repeats only after the set has run out. The tests share static state in Game1 and
 * Guide.SimulateTrialMode; the full-set test turns trial mode off and restores it in finally, and
 * the trial test expects it on.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Microsoft.Xna.Framework.GamerServices;
using Xunit;

namespace BibleGame.Tests
{
    public class QuestionsReaderTests
    {
        static List<string> FileLines(string set)
        {
            return File.ReadAllLines(Path.Combine(System.AppContext.BaseDirectory, set)).ToList();
        }

        /// <summary>
        /// Asks the next question and checks it against its block in the file.
        /// </summary>
        static string Next(QuestionsReader reader, List<string> file)
        {
            reader.ChangeQuestion();
            string question = reader.GetQuestion();
            // The question's line must start a block: its index is a multiple of five, and the
            // verse sits four lines below it.
            int block = file.IndexOf(question);
            Assert.Equal(0, block % 5);
            Assert.Equal(file[block + 4], reader.GetVerse());
            int correct = reader.getCorrect();
            // The file marks the right answer with CORRECT. GetAnswer counts from one, and its
            // text must come without the marker.
            Assert.Contains("CORRECT", file[block + 1 + correct]);
            Assert.DoesNotContain("CORRECT", reader.GetAnswer(correct + 1));
            return question;
        }

        [Fact]
        public void AFullSetAsksEveryQuestionOnceAcrossReadersThenRefills()
        {
            Guide.SimulateTrialMode = false;
            try
            {
                Game1.questionSet = "newlevel2.txt";
                // An empty remaining list makes the reader start from the whole file, not from
                // questions an earlier test left over.
                Game1.newLevel2RemainingList = new List<string>();
                List<string> file = FileLines(Game1.questionSet);

                var asked = new List<string>();
                var reader = new QuestionsReader();
                for (int i = 0; i < 10; i++)
                    asked.Add(Next(reader, file));
                // Moving on from the tenth answer drops it; the round ends there, and a new
                // reader keeps what the last one removed.
                reader.ChangeQuestion();
                reader = new QuestionsReader();
                for (int i = 0; i < 15; i++)
                    asked.Add(Next(reader, file));
                Assert.Equal(25, asked.Distinct().Count());

                string again = Next(reader, file);
                Assert.Contains(again, asked);
                // The 26th question repeats an earlier one, and the remaining list is refilled to
                // as many entries as the file has lines.
                Assert.Equal(file.Count, Game1.newLevel2RemainingList.Count);
            }
            finally
            {
                Guide.SimulateTrialMode = true;
            }
        }

        [Fact]
        public void ATrialSetAsksItsSevenQuestionsOnceThenRefills()
        {
            // This depends on trial mode being on, as the other test leaves it.
            Assert.True(Guide.IsTrialMode);
            Game1.questionSet = "oldlevel4.txt";
            List<string> file = FileLines(Game1.questionSet);
            var reader = new QuestionsReader();

            var asked = Enumerable.Range(0, 7).Select(i => Next(reader, file)).ToList();
            Assert.Equal(7, asked.Distinct().Count());
            // The eighth question must repeat one of the seven already asked.
            Assert.Contains(Next(reader, file), asked);
        }
    }
}
