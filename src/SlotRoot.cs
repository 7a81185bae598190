/*
 * Holds one Unity entry component per slot game. Each ContextView subclass, in Awake, builds its
 * own game's context with autoStartup true, stores it in the inherited context field, and starts
 * it. The component placed in a scene therefore decides which game's bindings are used. SlotRoot
 * itself builds SlotContextBase directly, without any game-specific bindings.
 */
using strange.extensions.context.impl;

namespace Assets.Scripts
{
    public class SlotRoot : ContextView
    {
        /// <summary>
        /// Unity calls Awake once when the object loads, before any Start calls, so the context is
        /// running before other components' Start methods.
        /// </summary>
        void Awake()
        {
            context = new SlotContextBase(this,true);
            context.Start();
        }
    }

    public class SlotRootAlpinist : ContextView
    {

        void Awake()
        {
            context = new SlotContextAlpinist(this, true);
            context.Start();
        }
    }

    public class SlotRootFruitsAndStars : ContextView
    {

        void Awake()
        {
            context = new SlotContextFruitsAndStars(this, true);
            context.Start();
        }
    }

    public class SlotRootHotStars : ContextView
    {
        void Awake()
        {
            context = new SlotContextHotStars(this, true);
            context.Start();
        }
    }


    public class SlotRootMagicJocker : ContextView
    {
        void Awake()
        {
            context = new SlotContextMagicJocker(this, true);
            context.Start();
        }
    }


    public class SlotRootNevadaHot : ContextView
    {
        void Awake()
        {
            context = new SlotContextNevadaHot(this, true);
            context.Start();
        }
    }

    public class SlotRootPoker : ContextView
    {
        void Awake()
        {
            context = new SlotContextPoker(this, true);
            context.Start();
        }
    }

    public class SlotRootPyramid : ContextView
    {
        void Awake()
        {
            context = new SlotContextPyramid(this, true);
            context.Start();
        }
    }

   
    public class SlotRootRegularGame : ContextView
    {
        void Awake()
        {
            context = new SlotContextRegularGame(this, true);
            context.Start();
        }
    }

    public class SlotRootRingsMagic : ContextView
    {
        void Awake()
        {
            context = new SlotContextRingsMagic(this, true);
            context.Start();
        }
    }

    public class SlotRootRollinDices : ContextView
    {
        void Awake()
        {
            context = new SlotContextRollinDices(this, true);
            context.Start();
        }
    }

    /// <summary>
    /// Follows the same pattern, using SlotContextTest.
    /// </summary>
    public class SlotRootTest : ContextView
    {
        void Awake()
        {
            context = new SlotContextTest(this, true);
            context.Start();
        }
    }

    public class SlotRootTripple7Hot : ContextView
    {
        void Awake()
        {
            context = new SlotContextTripple7Hot(this, true);
            context.Start();
        }
    }

    /// <summary>
    /// Starts the Wild West context, whose bindings are mapped in SlotContextWildWest.
    /// </summary>
    public class SlotRootWildWest : ContextView
    {
        void Awake()
        {
            context = new SlotContextWildWest(this, true);
            context.Start();
        }
    }

}
