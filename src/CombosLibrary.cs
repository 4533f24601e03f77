using UnityEngine;

public class CombosLibrary  {

    //Nombre de la estructura de datos
    private static Combo[] combosFernando;

    
    //Método para llenar estructura
    public static void SetCombosFernando(Combo[] ferCombos, ComboListInit comboListInit)
    {
        // The ComboListInit argument is not stored or read here.
        combosFernando = ferCombos;
    }



    //Getters
    public static Combo[] CombosFernando
    {
        get
        {
            return combosFernando;
        }
    }


}
