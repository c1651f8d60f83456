/*
 * Keeps a score and a countdown timer and draws each as text with a SpriteBatch. Score gets its
 * font from Font.getFont() when it is built, while Timer is handed its font. Timer counts down by
 * elapsed game time on each update, and reset restores its starting value.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace PandaPanic
{
    class Score
    {
        private SpriteFont sfont;
        private int points;

        public int score { get => points; set => points = value; }

        public Score()
        {
            score = 0;
            sfont = Font.getFont().font;
        }

        public void draw(GameTime gameTime, SpriteBatch batch, Rectangle position)
        {
            batch.DrawString(sfont, score.ToString(), new Vector2(position.X, position.Y), Color.Black);
        }
    }

    class Timer
    {
        private float time;
        private float maxTime;
        private SpriteFont sfont;
        private Vector2 position;

        public Timer(SpriteFont font, Vector2 pos, float t)
        {
            time = t;
            // maxTime keeps the starting value so reset can restore it.
            maxTime = t;
            sfont = font;
            position = pos;
        }

        public void update(GameTime gameTime)
        {
            tickTime(gameTime);
        }

        private void tickTime(GameTime gameTime)
        {
            // Subtracts elapsed milliseconds as seconds, so a 16 ms frame removes 0.016; nothing
            // stops time from going below zero.
            time = time - gameTime.ElapsedGameTime.Milliseconds / 1000f;
        }

        public void draw(GameTime gameTime, SpriteBatch batch)
        {
            batch.DrawString(sfont, time.ToString(), position, Color.White);
        }

        public void reset()
        {
            time = maxTime;
        }

        public float getTime()
        {
            return time;
        }
    }
}
