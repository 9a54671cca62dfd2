/*
 * An item window type with no added members, found by type when gold is deposited.
 */
using UnityEngine;

public class GoldWindow : ItemWindow {

}
