/*
 * Builds six GUI_Light objects, a fill, rim and dynamic light for the GUI and the same three for
 * the HUD, each from its own block of constants: color, power, position, range, small and large
 * orbital angles, orbital smooth time, degrees per second and orbital radius. They are stored in a
 * static dictionary keyed by the eGUI_Light value cast to int, so every manager instance reads and
 * writes one shared set. Initialize empties and refills that set, and Update passes the elapsed
 * time on to each stored light. Calling Update before any Initialize does nothing, because the
 * dictionary starts empty.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Belmerio.Engine.Graphics
{
    //####################################################################
    ///<summary>
    ///A collection of lights: a fill light, a rim light and a dynamic light for the GUI, and the same three for the HUD.
    ///</summary>
    public class GUI_LightManager : IGUI_LightManagerInterface
    {

        #region --- Consts ---

        // The fill light fields (0)
        private readonly Vector3 FILL_LIGHT_COLOR = new Vector3(1f, 0.95f, 0.6f);
        private const float FILL_LIGHT_POWER = 2.5f;
        private const float FILL_LIGHT_RANGE = 1000f;
        /// <summary>
        /// Vector values are readonly instance fields rather than const because C# constants cannot
        /// hold a struct such as Vector3.
        /// </summary>
        private readonly Vector3 FILL_LIGHT_POSITION = new Vector3(0, 0, 75); 
        private const float FILL_LIGHT_SMALL_ORBITAL_ANGLE = 10f;
        private const float FILL_LIGHT_LARGE_ORBITAL_ANGLE = 75f;
        private const float FILL_LIGHT_ORBITAL_SMOOTH_TIME = 1f;
        private const float FILL_LIGHT_DEGREES_PER_SECOND = 9f;
        private const float FILL_LIGHT_ORBITAL_RADIUS = 100f;

        // The rim light fields (1)
        private readonly Vector3 RIM_LIGHT_COLOR = new Vector3(0.0f, 0.4f, 1f);
        private const float RIM_LIGHT_POWER = 1.5f;
        private const float RIM_LIGHT_RANGE = 1000f;
        private readonly Vector3 RIM_LIGHT_POSITION = new Vector3(0f, 0, 10);
        /// <summary>
        /// Both rim angles are negative, -130 and -60, while the fill light's are positive;
        /// Initialize passes each pair to GUI_Light unchanged.
        /// </summary>
        private const float RIM_LIGHT_SMALL_ORBITAL_ANGLE = -130f;
        private const float RIM_LIGHT_LARGE_ORBITAL_ANGLE = -60;
        private const float RIM_LIGHT_ORBITAL_SMOOTH_TIME = 1f;
        private const float RIM_LIGHT_DEGREES_PER_SECOND = 18f;
        private const float RIM_LIGHT_ORBITAL_RADIUS = 100f;

        // The dynamic light fields (2)
        private readonly Vector3 DYNAMIC_LIGHT_COLOR = new Vector3(1f, 0.95f, 0.75f);
        private const float DYNAMIC_LIGHT_POWER = 1.0f;
        /// <summary>
        /// The dynamic light's range of 1 and orbital radius of 0.015 are far smaller than the 1000
        /// and 100 used by the fill and rim lights.
        /// </summary>
        private const float DYNAMIC_LIGHT_RANGE = 1f;
        private readonly Vector3 DYNAMIC_LIGHT_POSITION = new Vector3(-10000f, 0f, 0.01f);
        private const float DYNAMIC_LIGHT_SMALL_ORBITAL_ANGLE = 0f;
        private const float DYNAMIC_LIGHT_LARGE_ORBITAL_ANGLE = 1080f;
        private const float DYNAMIC_LIGHT_ORBITAL_SMOOTH_TIME = 0.3f;
        private const float DYNAMIC_LIGHT_DEGREES_PER_SECOND = 90f;
        private const float DYNAMIC_LIGHT_ORBITAL_RADIUS = 0.015f;

        // The fill light fields (3)
        private readonly Vector3 HUD_FILL_LIGHT_COLOR = new Vector3(1f, 1f, 0.7f);
        /// <summary>
        /// The HUD blocks repeat the layout of the GUI blocks and differ only in their values, such
        /// as a fill power of 1.7 against 2.5.
        /// </summary>
        private const float HUD_FILL_LIGHT_POWER = 1.7f;
        private const float HUD_FILL_LIGHT_RANGE = 1000f;
        private readonly Vector3 HUD_FILL_LIGHT_POSITION = new Vector3(0f, 0f, 50);
        private const float HUD_FILL_LIGHT_SMALL_ORBITAL_ANGLE = 10f;
        private const float HUD_FILL_LIGHT_LARGE_ORBITAL_ANGLE = 80f;
        private const float HUD_FILL_LIGHT_ORBITAL_SMOOTH_TIME = 1f;
        private const float HUD_FILL_LIGHT_DEGREES_PER_SECOND = 10f;
        private const float HUD_FILL_LIGHT_ORBITAL_RADIUS = 100f; 

        // The rim light fields (4)
        private readonly Vector3 HUD_RIM_LIGHT_COLOR = new Vector3(0.3f, 0.6f, 1f);
        private const float HUD_RIM_LIGHT_POWER = 1.4f;
        private const float HUD_RIM_LIGHT_RANGE = 1000f;
        private readonly Vector3 HUD_RIM_LIGHT_POSITION = new Vector3(0f, 0, 30);
        private const float HUD_RIM_LIGHT_SMALL_ORBITAL_ANGLE = -110f;
        private const float HUD_RIM_LIGHT_LARGE_ORBITAL_ANGLE = -60;
        private const float HUD_RIM_LIGHT_ORBITAL_SMOOTH_TIME = 0.2f;
        private const float HUD_RIM_LIGHT_DEGREES_PER_SECOND = 12f;
        private const float HUD_RIM_LIGHT_ORBITAL_RADIUS = 100f;

        // The dynamic light fields (5)
        private readonly Vector3 HUD_DYNAMIC_LIGHT_COLOR = new Vector3(1f, 0.95f, 0.75f);
        /// <summary>
        /// The HUD dynamic power is 0, whereas the GUI dynamic light uses 1.0; this light is still
        /// built, stored and updated like the others.
        /// </summary>
        private const float HUD_DYNAMIC_LIGHT_POWER = 0.0f;
        private const float HUD_DYNAMIC_LIGHT_RANGE = 1f;
        private readonly Vector3 HUD_DYNAMIC_LIGHT_POSITION = new Vector3(-10000f, 0f, 0.01f);
        private const float HUD_DYNAMIC_LIGHT_SMALL_ORBITAL_ANGLE = 0f;
        private const float HUD_DYNAMIC_LIGHT_LARGE_ORBITAL_ANGLE = 1020f;
        private const float HUD_DYNAMIC_LIGHT_ORBITAL_SMOOTH_TIME = 1f;
        private const float HUD_DYNAMIC_LIGHT_DEGREES_PER_SECOND = 120f;
        private const float HUD_DYNAMIC_LIGHT_ORBITAL_RADIUS = 0.03f;
        
        #endregion
        #region --- Fields ---

        /// <summary>
        /// Static, so the dictionary outlives any one manager, and every instance, including one
        /// never initialized, sees the lights another instance created.
        /// </summary>
        private static Dictionary<int, IGUI_LightInterface> lights = new Dictionary<int,IGUI_LightInterface>();

        #endregion
        #region --- Properties ---

        /// <summary>
        ///Gets the lights contained by this light manager.
        ///</summary>
        public Dictionary<int, IGUI_LightInterface> Lights {
            // Returns the live shared dictionary rather than a copy, so entries a caller adds or
            // removes change what Update iterates for every instance.
            get { return lights; }
        }

        #endregion


        #region --- Public Methods ---

        /// <summary>
        ///Intializes the different lights contained by this manager.
        ///</summary>
        public void Initialize() {
            // Clearing also drops the lights other instances were using, since they share this
            // dictionary; light objects a caller already took out of it stay valid but are no
            // longer updated here.
            lights.Clear();

            // Fill Light
            GUI_Light fillLight = new GUI_Light(FILL_LIGHT_COLOR,
                FILL_LIGHT_POWER,
                FILL_LIGHT_POSITION, // Position
                FILL_LIGHT_RANGE,
                FILL_LIGHT_SMALL_ORBITAL_ANGLE,
                FILL_LIGHT_LARGE_ORBITAL_ANGLE,
                FILL_LIGHT_ORBITAL_SMOOTH_TIME,
                FILL_LIGHT_DEGREES_PER_SECOND,
                FILL_LIGHT_ORBITAL_RADIUS);
            // Add throws on a duplicate key, so the shared dictionary is cleared first and
            // Initialize can be called again on any instance.
            lights.Add((int)eGUI_Light.Fill, fillLight);

            // Rim Light
            GUI_Light rimLight = new GUI_Light(RIM_LIGHT_COLOR,
                RIM_LIGHT_POWER,
                RIM_LIGHT_POSITION, // Position
                RIM_LIGHT_RANGE,
                RIM_LIGHT_SMALL_ORBITAL_ANGLE,
                RIM_LIGHT_LARGE_ORBITAL_ANGLE,
                RIM_LIGHT_ORBITAL_SMOOTH_TIME,
                RIM_LIGHT_DEGREES_PER_SECOND,
                RIM_LIGHT_ORBITAL_RADIUS);
            lights.Add((int)eGUI_Light.Rim, rimLight);

            // Dynamic Light
            GUI_Light dynamicLight = new GUI_Light(DYNAMIC_LIGHT_COLOR,
                DYNAMIC_LIGHT_POWER,
                DYNAMIC_LIGHT_POSITION, // Position
                DYNAMIC_LIGHT_RANGE,
                DYNAMIC_LIGHT_SMALL_ORBITAL_ANGLE,
                DYNAMIC_LIGHT_LARGE_ORBITAL_ANGLE,
                DYNAMIC_LIGHT_ORBITAL_SMOOTH_TIME,
                DYNAMIC_LIGHT_DEGREES_PER_SECOND,
                DYNAMIC_LIGHT_ORBITAL_RADIUS);
            lights.Add((int)eGUI_Light.Dynamic, dynamicLight);








            // Fill Light
            GUI_Light hudFillLight = new GUI_Light(HUD_FILL_LIGHT_COLOR,
                HUD_FILL_LIGHT_POWER,
                HUD_FILL_LIGHT_POSITION, // Position
                HUD_FILL_LIGHT_RANGE,
                HUD_FILL_LIGHT_SMALL_ORBITAL_ANGLE,
                HUD_FILL_LIGHT_LARGE_ORBITAL_ANGLE,
                HUD_FILL_LIGHT_ORBITAL_SMOOTH_TIME,
                HUD_FILL_LIGHT_DEGREES_PER_SECOND,
                HUD_FILL_LIGHT_ORBITAL_RADIUS);
            // The HUD lights use their own eGUI_Light keys, so they sit beside the GUI trio
            // instead of replacing it; if any key matched an earlier one, Add would throw and
            // leave the dictionary partly filled.
            lights.Add((int)eGUI_Light.HUD_Fill, hudFillLight);

            // Rim Light
            GUI_Light hudRimLight = new GUI_Light(HUD_RIM_LIGHT_COLOR,
                HUD_RIM_LIGHT_POWER,
                HUD_RIM_LIGHT_POSITION, // Position
                HUD_RIM_LIGHT_RANGE,
                HUD_RIM_LIGHT_SMALL_ORBITAL_ANGLE,
                HUD_RIM_LIGHT_LARGE_ORBITAL_ANGLE,
                HUD_RIM_LIGHT_ORBITAL_SMOOTH_TIME,
                HUD_RIM_LIGHT_DEGREES_PER_SECOND,
                HUD_RIM_LIGHT_ORBITAL_RADIUS);
            lights.Add((int)eGUI_Light.HUD_Rim, hudRimLight);

            // Dynamic Light
            GUI_Light hudDynamicLight = new GUI_Light(HUD_DYNAMIC_LIGHT_COLOR,
                HUD_DYNAMIC_LIGHT_POWER,
                HUD_DYNAMIC_LIGHT_POSITION, // Position
                HUD_DYNAMIC_LIGHT_RANGE,
                HUD_DYNAMIC_LIGHT_SMALL_ORBITAL_ANGLE,
                HUD_DYNAMIC_LIGHT_LARGE_ORBITAL_ANGLE,
                HUD_DYNAMIC_LIGHT_ORBITAL_SMOOTH_TIME,
                HUD_DYNAMIC_LIGHT_DEGREES_PER_SECOND,
                HUD_DYNAMIC_LIGHT_ORBITAL_RADIUS);
            lights.Add((int)eGUI_Light.HUD_Dynamic, hudDynamicLight);

        }

        /// <summary>
        ///Updates each light in the collection.
        ///</summary>
        ///<param name="timeElapsed">The time elapsed in update calls.</param>
        public void Update(float timeElapsed) {
            // Update calls follow the dictionary's enumeration order, which is not tied to the key
            // values, and each light receives the same timeElapsed.
            foreach (IGUI_LightInterface light in Lights.Values) {
                light.Update(timeElapsed);
            }
        }

        #endregion
    }
}
