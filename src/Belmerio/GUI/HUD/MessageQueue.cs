/*
 * Keeps up to three fading text messages on screen without allocating new Message objects after
 * setup, moving a fixed pool of them between an alive queue and a dead queue. Initialize must run
 * before anything else, because it fills the dead pool that Push draws from. Push fills a dead
 * slot or, when the queue is full, overwrites the oldest alive message. Update ticks every
 * lifetime down and retires the expired front message. Draw stacks the alive messages downward
 * from the top position, fading each as its remaining lifetime drops below one.
 */
using System.Text;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Belmerio.Core;

namespace Belmerio.GUI.HUD
{
   /// <summary>
   /// An efficient implementation of a structure that holds a collection of fading
   /// messages. There will never be any heap allocation beyond the initial
   /// construction.
   /// </summary>
   public class MessageQueue
   {
      /// <summary>
      /// Caps both queues; after Initialize the alive and dead counts always add up to this, since
      /// every path moves messages between them rather than creating or dropping them.
      /// </summary>
      private const int MAXIMUM_SIZE = 3;
      private const int MAXIMUM_MESSAGE_LENGTH = 128;

      // PRIVATE VARIABLES: --------------------------------------------------------------------------------------------------------------------------
      private eFont _font;
      private Vector2 _topPosition;
      private int _verticalGap;
      private Vector4 _color;
      private bool _rightJustified;

      private readonly Queue<Message> _aliveMessages = new Queue<Message>(MAXIMUM_SIZE);
      private readonly Queue<Message> _deadMessages = new Queue<Message>(MAXIMUM_SIZE);

      // PUBLIC CLASSES: -----------------------------------------------------------------------------------------------------------------------------
      public class Message
      {
         // PUBLIC VARIABLES: -----------------------------------------------------------------------------------------------------------------------
         public StringBuilder Text = new StringBuilder(MAXIMUM_MESSAGE_LENGTH);
         /// <summary>
         /// Uses the same units as the timeElapsed passed to Update; Draw also uses it as the fade
         /// factor once it falls below 1.
         /// </summary>
         public float RemainingLifetime;
         /// <summary>
         /// Cached at Setup so Draw can right-justify without measuring the text every frame.
         /// </summary>
         public float Width;

         // CONSTRUCTORS: --------------------------------------------------------------------------------------------------------------------------
         public Message(StringBuilder text, float remainingLifetime, eFont font)
         {
            Setup(text, remainingLifetime, font);
         }

         // PUBLIC METHODS: ------------------------------------------------------------------------------------------------------------------------
         public void Setup(StringBuilder text, float remainingLifetime, eFont font)
         {
            // Clearing by length reuses this message's own builder instead of replacing it, so
            // copying new text needs no new builder.
            Text.Length = 0;
            Text.Append(text);

            RemainingLifetime = remainingLifetime;
            Width = GlobalAccess.TheFontManager.Get(font)
                      .MeasureString(text).X;
         }
      }   

      // PUBLIC METHODS: -----------------------------------------------------------------------------------------------------------------------------
      public void Initialize(eFont font, Vector2 topPosition, int verticalGap, Color color, bool rightJustified)
      {
         _font = font;
         _topPosition = topPosition;
         _verticalGap = verticalGap;
         // Stored as a Vector4 so Draw can scale all four channels, alpha included, by a single
         // fade factor.
         _color = color.ToVector4();
         _rightJustified = rightJustified;

         // Without this pre-fill, the first Push would Dequeue from an empty queue and throw
         // InvalidOperationException.
         for(int i = 0; i < MAXIMUM_SIZE; ++i)
            _deadMessages.Enqueue(new Message(new StringBuilder(MAXIMUM_MESSAGE_LENGTH), 1f, font));
      }

      /// <summary>
      /// Removes all the alive messages immediately.
      /// </summary>
      public void Flush()
      {
         while(_aliveMessages.Count > 0)
            Pop();
      }

      /// <summary>
      /// Updates the remaining life of the messages in the queue.
      /// </summary>
      public void Update(float timeElapsed)
      {
         if(_aliveMessages.Count > 0)
         {
            // Every alive message ages, not just the front one.
            CountDownRemainingLifetimes(timeElapsed);

            // Only the front message is checked, and at most one is popped per call. If a later
            // message expires while the front is still alive, it stays queued and is drawn at zero
            // alpha until the messages ahead of it are removed.
            if(!FirstMessageIsAlive())
            {
               Pop();
            }
         }
      }

      /// <summary>
      /// Draws the alive messages using the font manager.
      /// </summary>
      public void Draw()
      {
         Vector2 position = _topPosition;

         foreach(Message message in _aliveMessages)
         {
            // Example: lifetime 0.5 gives half-strength colour and alpha; any lifetime of 1 or
            // more gives full colour.
            Vector4 color = _color * MathHelper.Min(message.RemainingLifetime, 1f);

            // Right-justified text ends at _topPosition.X; otherwise X stays at _topPosition.X and
            // the text starts there.
            if(_rightJustified)
               position.X = _topPosition.X - message.Width;

            GlobalAccess.TheFontManager.DrawString(_font, message.Text, position, new Color(color));

            position.Y += _verticalGap;
         }
      }

      /// <summary>
      /// Enqueues this message at the end of the queue, overwritting old messages in the queue
      /// if it's full.
      /// </summary>
      public void Push(StringBuilder text, float duration)
      {
         Message message;

         // The invariant guarantees the dead queue holds at least one message whenever fewer than
         // MAXIMUM_SIZE are alive.
         if(_aliveMessages.Count < MAXIMUM_SIZE)
         {
            message = _deadMessages.Dequeue();
            message.Setup(text, duration, _font);
            _aliveMessages.Enqueue(message);
         }
         else // Pop it then push it.
         {
            // Reusing the oldest message moves it to the back with the new text, so the newest
            // message is always drawn last, at the bottom.
            Message firstOldMessage = _aliveMessages.Dequeue();
            firstOldMessage.Setup(text, duration, _font);
            _aliveMessages.Enqueue(firstOldMessage);
         }
      }

      // PRIVATE METHODS: ----------------------------------------------------------------------------------------------------------------------------
      private bool FirstMessageIsAlive()
      {
         // The count check guards Peek, which throws on an empty queue.
         return _aliveMessages.Count > 0 && _aliveMessages.Peek().RemainingLifetime > 0;
      }

      private void CountDownRemainingLifetimes(float timeElapsed)
      {
         // The field is passed by reference so the helper can update the stored lifetime in place;
         // changing fields of class elements does not modify the queue itself, so the enumeration
         // stays valid.
         foreach(Message message in _aliveMessages)
            MoreMathHelper.CountDownToZero(ref message.RemainingLifetime, timeElapsed);
      }

      private void Pop()
      {
         // Throws on an empty queue, so both callers check Count first.
         Message firstMessage = _aliveMessages.Dequeue();
         firstMessage.RemainingLifetime = 0;
         _deadMessages.Enqueue(firstMessage);
      }
   }//Class
}//Namespace
