namespace AxWBOCXLib { }
