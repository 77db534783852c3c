/*
 * Wraps one System.Random; nextInt(a) returns values from 0 to a−1, and nextInt(a, b) from a to
 * b−1.
 */
using System;
public class mRandom {
    public System.Random r;
    public mRandom() {

        r = new System.Random();
    }
    public int nextInt() {
        return r.Next();
    }
    public int nextInt(int a) {
        return r.Next(a);
    }
    public int nextInt(int a, int b) {
        return r.Next(a, b);
    }
}
