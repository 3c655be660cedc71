namespace WindowsFormsApplication1
{
    //one CSV column (name, unit/type text t, kind: 99 time, 1 single value, 2 value pair, 8 digital) or one sample of it
    class SimValue
    {
        public string name;
        public string t;
        public int type;
        public float V1;
        public float V2;
    }
}
